/*
 * Converts packed four-byte pixels to and from hue, saturation and lightness in the 0..1 range,
 * with both arrays the same length so slot offsets match. RgbToHsl writes H, S and L into the
 * first three slots of each group and leaves the fourth at zero; HslToRgb reads them back through
 * Hue_2_Rgb and also leaves the fourth byte zero.
 */
using System;

namespace TelriTix.ImageProcess
{
    class HslSpace
    {
        /// <summary>
        /// rgb값을 hsl로 변환하여 출력한다. 입력값은 rgb순서로 받음.
        /// </summary>
        /// <returns> hsl space을 return함</returns>
        public static float[] RgbToHsl(byte[] rgb)
        {
            // Each pixel keeps the same slot offsets in the result; a length that is not a
            // multiple of four makes the last group's reads run past the end.
            float[] hsl = new float[rgb.Length];
            for (int i = 0; i < rgb.Length; i += 4) // opencv rgb에 ALFA추가
            {
                float b = (float)(rgb[i + 2] / 255.0); //0 ~ 1 사이값으로 표준화
                float g = (float)(rgb[i + 1] / 255.0); //0 ~ 1 사이값으로 표준화
                float r = (float)(rgb[i] / 255.0); //0 ~ 1 사이값으로 표준화
                float MIN = Math.Min(Math.Min(b, g), r); //최소값
                float MAX = Math.Max(Math.Max(b, g), r); //최대값
                float DELTA = (float)(MAX - MIN);
                float L = (float)((MAX + MIN) / 2.0);
                hsl[i + 2] = L;
                // This also guards the del_ lines below, which divide by DELTA.
                if (DELTA == 0) //r,g,b 모두 같을 때 일반적으로 255,255255일떄가 많으며 이는 saturation에서는 무의미한 값이기에
                    // saturation을 0으로 만든다.
                {
                    hsl[i] = hsl[i + 1] = 0; 
                    continue; //종료
                }
                // Both denominators stay positive when DELTA is above 0: below 0.5, MAX+MIN is
                // under 1 but MAX is above 0; otherwise MIN is under 1, so MAX+MIN is under 2.
                if (L < 0.5) hsl[i + 1] = (float)(DELTA / (MAX + MIN));
                else hsl[i + 1] = (float)(DELTA / (2.0 - MAX - MIN));


                float del_R = (((MAX - r) / 6f) + (DELTA / 2f)) / DELTA;
                float del_G = (((MAX - g) / 6f) + (DELTA / 2f)) / DELTA;
                float del_B = (((MAX - b) / 6f) + (DELTA / 2f)) / DELTA;

                // The first channel equal to MAX wins, tested in the order b, g, r, so ties go to
                // b. Example: bytes 255,0,0 give r=1, g=b=0, L=0.5, S=1 and del_G=del_B=0.667, and
                // the r branch yields H=2/3.
                if (b == MAX) hsl[i] = del_R - del_G; //hue가 무엇인지 찾는다.
                else if (g == MAX) hsl[i] = (float)(1.0 / 3.0) + del_B - del_R;
                else if (r == MAX) hsl[i] = (float)(2.0 / 3.0) + del_G - del_B;

                // Wraps the hue back into 0..1.
                if (hsl[i] < 0) hsl[i]++;
                if (hsl[i] > 1) hsl[i]--;
            }
            return hsl;
        }
        /// <summary>
        /// hue value계산 
        /// </summary>
        private static float Hue_2_Rgb(float v1, float v2, float vH)
        {
            // A single wrap brings vH into 0..1, which covers the plus or minus 1/3 offsets that
            // HslToRgb adds.
            if (vH < 0) vH += 1;
            if (vH > 1) vH -= 1;
            if ((6 * vH) < 1) return v1 + (v2 - v1) * 6 * vH;
            if ((2 * vH) < 1) return v2;
            if ((3 * vH) < 2) return v1 + (v2 - v1) * (((float)2.0 / (float)3.0) - vH) * 6;
            return (v1);
        }
        /// <summary>
        /// Hue,Saturation,Lightness을 RGB값으로 바꾸어준다.
        /// </summary>
        public static byte[] HslToRgb(float[] hsl)
        {
            byte[] rgb = new byte[hsl.Length];
            for (int i = 0; i < hsl.Length; i += 4)
            {
                float H = hsl[i + 0];
                float S = hsl[i + 1];
                float L = hsl[i + 2];
                if (S == 0)
                {
                    // Gray pixel; the byte cast truncates, so L=0.5 gives 127.
                    rgb[i + 2] = rgb[i + 1] = rgb[i] = (byte)(255 * L);
                    continue;
                }
                float tv1;
                // Example: H=0, S=1, L=0.5 gives tv1=1 and tv2=0. The H+1/3 slot falls in the flat
                // middle segment and becomes 255, and the H slot gets 0.
                if (L < 0.5) tv1 = L * (float)(1.0 + S);
                else tv1 = L + S - S * L;

                float tv2 = 2 * L - tv1;

                rgb[i + 2] = (byte)(255.0f * Hue_2_Rgb(tv2, tv1, H + (float)(1.0 / 3.0))); //빨,초,파 모두 구하지만
                rgb[i + 1] = (byte)(255.0f * Hue_2_Rgb(tv2, tv1, H));                      //Alpha값은 사용 X
                rgb[i] = (byte)(255.0f * Hue_2_Rgb(tv2, tv1, H - (float)(1.0 / 3.0)));

            }
            return rgb;
        }
    }
}

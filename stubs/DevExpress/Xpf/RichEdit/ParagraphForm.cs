// Stand-in for DevExpress (Xpf.RichEdit paragraph form): the dialog that ShowParagraphFormCommand shows,
// with the alignment, spacing before and after, and line spacing of the selected paragraphs. A value
// left empty (the paragraphs differ) is not changed.
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.Xpf.RichEdit
{
    internal class ParagraphForm : Window
    {
        private readonly ComboBox cbAlignment = new ComboBox();
        private readonly TextBox tbSpacingBefore = new TextBox();
        private readonly TextBox tbSpacingAfter = new TextBox();
        private readonly ComboBox cbLineSpacingType = new ComboBox();
        private readonly TextBox tbLineSpacing = new TextBox();
        private readonly Grid grid = new Grid();

        internal ParagraphForm(ParagraphProperties properties)
        {
            Title = "단락";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            cbAlignment.ItemsSource = Enum.GetValues(typeof(ParagraphAlignment));
            cbAlignment.SelectedItem = properties.Alignment;
            cbLineSpacingType.ItemsSource = Enum.GetValues(typeof(ParagraphLineSpacing));
            cbLineSpacingType.SelectedItem = properties.LineSpacingType;
            tbSpacingBefore.Text = Convert.ToString(properties.SpacingBefore);
            tbSpacingAfter.Text = Convert.ToString(properties.SpacingAfter);
            tbLineSpacing.Text = Convert.ToString(properties.LineSpacing);

            grid.Margin = new Thickness(10);
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            AddRow("맞춤", cbAlignment);
            AddRow("단락 앞 간격", tbSpacingBefore);
            AddRow("단락 뒤 간격", tbSpacingAfter);
            AddRow("줄 간격", cbLineSpacingType);
            AddRow("줄 간격 값", tbLineSpacing);

            Button btnOk = new Button { Content = "확인", Width = 70, IsDefault = true, Margin = new Thickness(0, 0, 6, 0) };
            btnOk.Click += (s, e) => DialogResult = true;
            Button btnCancel = new Button { Content = "취소", Width = 70, IsCancel = true };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(btnOk);
            buttons.Children.Add(btnCancel);
            AddRow("", buttons);

            Content = grid;
        }

        internal void Apply(ParagraphProperties properties)
        {
            float fValue;
            if (cbAlignment.SelectedItem != null) properties.Alignment = (ParagraphAlignment)cbAlignment.SelectedItem;
            if (cbLineSpacingType.SelectedItem != null) properties.LineSpacingType = (ParagraphLineSpacing)cbLineSpacingType.SelectedItem;
            if (float.TryParse(tbSpacingBefore.Text, out fValue)) properties.SpacingBefore = fValue;
            if (float.TryParse(tbSpacingAfter.Text, out fValue)) properties.SpacingAfter = fValue;
            if (float.TryParse(tbLineSpacing.Text, out fValue)) properties.LineSpacing = fValue;
        }

        private void AddRow(string label, FrameworkElement control)
        {
            int nRow = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TextBlock text = new TextBlock { Text = label, Margin = new Thickness(0, 3, 8, 3), VerticalAlignment = VerticalAlignment.Center };
            Grid.SetRow(text, nRow);
            grid.Children.Add(text);
            control.Margin = new Thickness(0, 3, 0, 3);
            Grid.SetRow(control, nRow);
            Grid.SetColumn(control, 1);
            grid.Children.Add(control);
        }
    }
}

/*
 * Runs the restore tool as a single instance and records an optional target version from the first
 * command-line argument, which MainWindow reads from TargetVersion. A second launch finds the
 * named mutex already created and shuts down at once. The dispatcher exception handler logs the
 * failure, tells the user, starts the main program and then kills this process.
 */
using Ionic.Zip;
using log4net.Repository.Hierarchy;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;


namespace SM5Restore
{
	public partial class App : Application
	{
		public string TargetVersion = "";

		// Held for the whole run: the name stays taken only while the mutex is open.
		private Mutex mutex;

		private void OnAppStartup_UpdateThemeName(object sender, StartupEventArgs e)
		{
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			string AppName = "TelriTix Restore Program";
			bool isNew;

			// With initiallyOwned true, isNew is false when another process already created a
			// mutex of this name, even though a Mutex object is still returned.
			mutex = new Mutex(true, AppName, out isNew);
			if (isNew == false)
			{
				Application.Current.Shutdown();
				return;
			}

			string param = "";
			// Only the first argument is examined, because the loop breaks after it.
			foreach (string arg in e.Args)
			{
				param = arg;
				break;
			}

			string tempVersion = "";

			if (param != "")
			{
				if (param.StartsWith("-Target:"))
				{
					// For example, "-Target:X" yields "X", while "-Target:" alone leaves
					// TargetVersion empty.
					tempVersion = param.Trim();
					tempVersion = tempVersion.Replace("-Target:", "");

					if (tempVersion != "")
					{
						TargetVersion = tempVersion;
					}
				}
			}


			base.OnStartup(e);
		}

		private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			string Title = "스크랩마스터 5";

			try
			{

				LogUtil.LogMessageToFile("복구 프로세스 동작 실패 (프로그램 예외 발생)");
				MessageBox.Show("복구를 정상적으로 진행하지 못했습니다.\r\n"
					+ "이 메세지가 계속 나타날 경우 고객센터에 문의해 주시기 바랍니다.", Title);


				LogUtil.LogMessageToFile("메인 프로그램 실행");
				// The program is started by its bare file name, unlike Window_Closing, which
				// builds a full path under the install folder.
				ProcessStartInfo psi = new ProcessStartInfo("TelriTix.exe");
				psi.WindowStyle = ProcessWindowStyle.Normal;
				Process.Start(psi);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}

			try
			{
				LogUtil.LogMessageToFile("복구 프로그램 종료");
				LogUtil.LogMessageToFile("----------------------");
				// Kill ends the process inside the handler, so no normal shutdown runs.
				Process.GetCurrentProcess().Kill();
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}
		}
	}
}

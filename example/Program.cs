/*
 * Runs a PPTAwareToolbox as a standalone WPF window, loading its images from PNG files beside the
 * executable. The current slide number lives in a captured local; Next, Previous and GotoSlide
 * change it and then call showSlide to sync the goto menu and print the slide. Exit closes the
 * menu before shutting the application down.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace BelraRio.AddIns.PowerPoint.Controls.Example
{
	/// <summary>
	/// 示例：像 PPT 插件一样显示工具栏并响应它的事件。
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application application = new Application();
			PPTAwareToolbox toolbox = new PPTAwareToolbox();
			
			// 每种工具栏图片取自同名的 PNG 文件
			foreach (ImageType type in Enum.GetValues(typeof(ImageType))) {
				toolbox.SetImage(type, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, type + ".png"));
			}
			
			string[] slides = { "Title", "Agenda", "Summary" };
			// 当前页码从 1 开始，与“跳转到”菜单项的 Tag 一致
			int current = 1;
			bool inkInserted = false;
			Action showSlide = () => {
				toolbox.UpdateGotoItem(current);
				Console.WriteLine("Slide {0}: {1}", current, slides[current - 1]);
			};
			toolbox.Slides = slides;
			showSlide();
			
			toolbox.Next += (sender, e) => {
				// Clamped so current stays within 1..slides.Length, keeping slides[current - 1] in
				// range; Previous clamps the lower end.
				if (current < slides.Length) {
					current++;
				}
				showSlide();
			};
			toolbox.Previous += (sender, e) => {
				if (current > 1) {
					current--;
				}
				showSlide();
			};
			toolbox.GotoSlide += (sender, e) => {
				// Tag must hold a boxed int page number or the cast throws; for example, Tag 3
				// shows Summary.
				current = (int)((MenuItem)sender).Tag;
				showSlide();
			};
			toolbox.MenuFiring += (sender, e) => toolbox.SetMenuStatus("SaveInk", inkInserted);
			toolbox.InsertInk += (sender, e) => {
				inkInserted = true;
				Console.WriteLine("InsertInk");
			};
			toolbox.Clear += (sender, e) => Console.WriteLine("Clear");
			toolbox.SaveInk += (sender, e) => Console.WriteLine("SaveInk");
			toolbox.ShowToolbox += (sender, e) => Console.WriteLine("ShowToolbox");
			toolbox.MenuFired += (sender, e) => Console.WriteLine("MenuFired");
			toolbox.Exit += (sender, e) => {
				toolbox.CloseMenu();
				application.Shutdown();
			};
			
			application.Run(toolbox);
		}
	}
}

/*
 * A WPF window that serves as a slide-show toolbar, with previous and next buttons and a "more"
 * button that opens a context menu built in code for ink, go-to-slide, show-toolbox and exit
 * actions. Button and menu clicks are passed on as public events. Assigning Slides rebuilds the
 * go-to submenu, and UpdateGotoItem checks one of its entries. The side move controls drag the
 * window by capturing the mouse and applying screen-space deltas within the primary screen's
 * bounds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelraRio.AddIns.PowerPoint.Controls
{
	/// <summary>
	/// PPT 工具栏类型。
	/// </summary>
	public enum ImageType
	{
		/// <summary>
		/// Each value picks what SetImage replaces: the window background brush, or the image of
		/// the next, previous or more button.
		/// </summary>
		Background,
		NextPage,
		PreviousPage,
		MoreTool
	}

	/// <summary>
	/// PPT 智能工具栏
	/// </summary>
	public partial class PPTAwareToolbox : Window
	{
		public PPTAwareToolbox()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// 获得或设置目标 PPT 的页面名称列表。
		/// </summary>
		public IEnumerable<string> Slides {
			get {
				return slides;
			}
	
			set {
				// This compares references only, so assigning the same collection instance again
				// skips the rebuild even if its contents changed, while a new instance with equal
				// names still rebuilds.
				if (slides != value) {
					slides = value;
					OnSlidesChanged(this, EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// 在工具栏上的“上一页”按钮触发时。
		/// </summary>
		public event EventHandler Previous;
		/// <summary>
		/// 在工具栏上的“下一页”按钮触发时。
		/// </summary>
		public event EventHandler Next;
		/// <summary>
		/// 在工具栏上的“退出PPT”菜单触发时。
		/// </summary>
		public event EventHandler Exit;
		/// <summary>
		/// 在工具栏上的“清除墨水”菜单触发时。
		/// </summary>
		public event EventHandler Clear;
		/// <summary>
		/// 在工具栏上的“跳转到”菜单触发时。
		/// </summary>
		public event EventHandler GotoSlide;
		/// <summary>
		/// 在工具栏上的“显示工具”菜单触发时。
		/// </summary>
		public event EventHandler ShowToolbox;
		/// <summary>
		/// 在工具栏上的“保存墨水”菜单触发时。
		/// </summary>
		public event EventHandler SaveInk;
		/// <summary>
		/// 在工具栏上的“插入墨水”菜单触发时。
		/// </summary>
		public event EventHandler InsertInk;
		/// <summary>
		/// 在触发菜单之前触发。
		/// </summary>
		public event EventHandler MenuFiring;
		/// <summary>
		/// 在菜单触发之后触发。
		/// </summary>
		public event EventHandler MenuFired;
		
		/// <summary>
		///	更新“跳转到”菜单中选中的菜单项。
		/// </summary>
		public void UpdateGotoItem(int slideIndex) {
			MenuItem gotoItem = GetGotoItem();
			// The go-to item is null until the context menu has been built, so calls made before
			// that do nothing.
			if (gotoItem != null) {
				foreach (MenuItem item in gotoItem.Items) {
					// Tags are the 1-based positions set in OnSlidesChanged, so slideIndex 1
					// checks the first slide's item and unchecks all others; an index out of range
					// leaves none checked.
					item.IsChecked = (int)item.Tag == slideIndex;
				}
			} 
		}
		
		/// <summary>
		/// 设置菜单的状态。
		/// </summary>
		/// <param name="menuHeader">菜单标题，此标题用于对菜单进行索引。</param>
		/// <param name="isEnabled">菜单是否可用。</param>
		public void SetMenuStatus(string menuHeader, bool isEnabled)
		{
			// GetContextMenu builds the menu on first use, so this works even before the button
			// has a menu attached.
			ContextMenu menu = GetContextMenu();
			foreach (MenuItem item in menu.Items) {
				var menuName = item.Name;
				// Matches the fixed Name set in GetContextMenu, such as "SaveInk", not the
				// localized Header; the comparison is case-sensitive and only the first match
				// changes.
				if (!string.IsNullOrEmpty(menuName) && string.Compare(menuName, menuHeader, false) == 0) {
					item.IsEnabled = isEnabled;
					break;
				}
			}
		}
		
		/// <summary>
		/// 立即关闭菜单。
		/// </summary>
		public void CloseMenu()
		{	
			if (MoreButton.ContextMenu != null) {
				MoreButton.ContextMenu.IsOpen = false;
			}
		}
		
		/// <summary>
		/// 设置工具栏图片。
		/// </summary>
		/// <param name="type">工具栏类型。</param>
		/// <param name="imagePath">图片路径。</param>
		public void SetImage(ImageType type, string imagePath)
		{
			// A null or empty path keeps the current image.
			if (string.IsNullOrEmpty(imagePath))
				return;
			
			ImageSource imageSource = CreateImageSource(imagePath);
			
			switch (type)
			{
				case ImageType.Background:
					BackgroundBrush.ImageSource = imageSource;					
					break;
				case ImageType.NextPage:
					NextImage.ImageSource = imageSource;
					break;
				case ImageType.PreviousPage:
					PreviousImage.ImageSource = imageSource;
					break;
				case ImageType.MoreTool:
					MoreImage.ImageSource = imageSource;
					break;
				default:
					break;
			}
		}
		
		protected override void OnInitialized(System.EventArgs e)
		{
			base.OnInitialized(e);
			
			// 设置模板
			ApplyTemplate();
	
			// The toolbar starts at the top-left corner of the screen.
			Left = 0;
			Top = 0;
			
			LeftMoveControl.MouseLeftButtonDown += MoveControl_MouseLeftButtonDown;
			LeftMoveControl.MouseLeftButtonUp += MoveControl_MouseLeftButtonUp;
			RightMoveControl.MouseLeftButtonDown += MoveControl_MouseLeftButtonDown;
			RightMoveControl.MouseLeftButtonUp += MoveControl_MouseLeftButtonUp;
			LeftMoveControl.MouseMove += MoveControl_MouseMove;
			RightMoveControl.MouseMove += MoveControl_MouseMove;

			// 事件绑定
			PreviousButton.Click += PreviousButton_Click;
			NextButton.Click += NextButton_Click;
			MoreButton.Click += MoreButton_Click;

			// The built menu is attached, opening below the button, only when the button has no
			// context menu of its own.
			if (MoreButton.ContextMenu == null) {
				MoreButton.ContextMenu = GetContextMenu();
				MoreButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
				MoreButton.ContextMenu.PlacementTarget = MoreButton;
			}
		}
			
		private ImageSource CreateImageSource(string path)
		{
			BitmapImage image = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
			// Freezing makes the bitmap read-only, so it can be shared and used from other
			// threads.
			if (image.CanFreeze)
			{
				image.Freeze();
			}
			return image;
		}
		
		private void OnSlidesChanged(object sender, System.EventArgs e) {
			MenuItem gotoItem = GetGotoItem();
			// With no menu yet nothing happens; GetContextMenu calls this again once it has built
			// the menu.
			if (gotoItem != null && Slides != null) {
				gotoItem.Items.Clear();
				
				// Indexes are 1-based, so three slide names produce items tagged 1, 2 and 3.
				int index = 1;
				foreach (string slide in Slides) {
					MenuItem item = new MenuItem();
					item.Header = slide;
					item.Tag = index;
					gotoItem.Items.Add(item);
					item.Click += GotoItem_Click;
					index++;
				}
			}
		}
		
		/// <summary>
		/// Each On helper raises its event only when a handler is attached.
		/// </summary>
		private void OnPrevious(object sender, EventArgs e) {
			if (Previous != null) {
				Previous(sender, e);
			} 
		}
		
		private void OnNext(object sender, EventArgs e) {
			if (Next != null) {
				Next(sender, e);
			}
		}
		
		private void OnClear(object sender, EventArgs e) {
			if (Clear != null) {
				Clear(sender, e);
			}
		}
		
		private void OnGotoSlide(object sender, EventArgs e) {
			if (GotoSlide != null) {
				GotoSlide(sender, e);
			}
		}
				
		private void OnMenuFired(object sender, EventArgs e) {
			if (MenuFired != null) {
				MenuFired(sender, e);
			}
		}
		
		private void OnMenuFiring(object sender, EventArgs e) {
			if (MenuFiring != null) {
				MenuFiring(sender, e);
			}
		}
		
		private void OnShowToolbox(object sender, EventArgs e) {
			if (ShowToolbox != null) {
				ShowToolbox(sender, e);
			}
		}
		
		private void OnSaveInk(object sender, EventArgs e) {
			if (SaveInk != null) {
				SaveInk(sender, e);
			}
		}
		
		private void OnInsertInk(object sender, EventArgs e) {
			if (InsertInk != null) {
				InsertInk(sender, e);
			}
		}
		private void OnExit(object sender, EventArgs e) {
			if (Exit != null) {
				Exit(sender, e);
			}
		}
		
		private void NextButton_Click(object sender, RoutedEventArgs e) {
			OnNext(this, EventArgs.Empty);
		}
		
		private void PreviousButton_Click(object sender, RoutedEventArgs e) {
			OnPrevious(this, EventArgs.Empty);
		}		
					
		private void SaveItem_Click(object sender, RoutedEventArgs e) {
			OnSaveInk(this, EventArgs.Empty);
		}
		
		private ContextMenu GetContextMenu()
		{
			if (contextMenu == null) {
				ContextMenu menu = new ContextMenu();
				
				#region 菜单项初始化
				
				MenuItem InsertInkItem = new MenuItem();
				MenuItem ClearItem = new MenuItem();
				MenuItem SaveItem = new MenuItem();
				MenuItem GotoItem = new MenuItem();
				MenuItem ShowToolboxItem = new MenuItem();
				MenuItem ExitItem = new MenuItem();
				
				// 设置菜单可见名称
				InsertInkItem.Header = SR.Get("Text.InsertInk");
				ClearItem.Header = SR.Get("Text.ClearInk");
				SaveItem.Header = SR.Get("Text.SaveInk");
				GotoItem.Header = SR.Get("Text.Goto");
				ShowToolboxItem.Header = SR.Get("Text.ShowToolbox");
				ExitItem.Header = SR.Get("Text.Exit");
				
				// 设置名称
				InsertInkItem.Name = "InsertInk";
				ClearItem.Name = "ClearInk";
				SaveItem.Name = "SaveInk";
				GotoItem.Name = "Goto";
				ShowToolboxItem.Name = "ShowToolbox";
				ExitItem.Name = "Exit";
				
				// 添加菜单项
				menu.Items.Add(InsertInkItem);
				menu.Items.Add(ClearItem);
				menu.Items.Add(SaveItem);
				menu.Items.Add(GotoItem);
				menu.Items.Add(ShowToolboxItem);
				menu.Items.Add(ExitItem);
				
				// 绑定单击事件
				InsertInkItem.Click += InsertInkItem_Click;
				ClearItem.Click += ClearItem_Click;
				SaveItem.Click += SaveItem_Click;
				ShowToolboxItem.Click += ShowToolboxItem_Click;
				ExitItem.Click += ExitItem_Click;
				#endregion
				
				// The field is stored before OnSlidesChanged runs, because GetGotoItem reads this
				// field to find the submenu.
				contextMenu = menu;
				if (Slides != null) {
					OnSlidesChanged(this, EventArgs.Empty);
				}
			}
			
			return contextMenu;
		}

		private MenuItem GetGotoItem()
		{
			MenuItem currentGotoItem = null;
			if (contextMenu != null) {
				// Index 3 is the go-to item by insertion order in GetContextMenu, so adding or
				// reordering items there breaks this lookup; the as-cast gives null if that entry
				// is not a MenuItem.
				currentGotoItem = contextMenu.Items[3] as MenuItem;
			}
			return currentGotoItem;
		}
		
		private void MoreButton_Click(object sender, RoutedEventArgs e) {
			// MenuFiring is raised before the menu opens and MenuFired right after IsOpen is set,
			// while the menu is still open.
			OnMenuFiring(this, EventArgs.Empty);
			MoreButton.ContextMenu.IsOpen = true;
			OnMenuFired(this, EventArgs.Empty);
		}
		
		#region 拖动控件代码
		
		private void MoveControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e){
			FrameworkElement element = sender as FrameworkElement;
			// The point is kept in screen coordinates because the handle moves with the window,
			// and element-relative points would shift after every step.
			lastPoint = element.PointToScreen(e.GetPosition(element));
			// Capturing the mouse keeps MouseMove arriving after the cursor leaves the small
			// handle; the button-up handler releases it.
			element.CaptureMouse();
		}
		
		private void MoveControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e){
			FrameworkElement element = sender as FrameworkElement;
			element.ReleaseMouseCapture();
		}
		
		private void MoveControl_MouseMove(object sender, MouseEventArgs e){
			FrameworkElement element = sender as FrameworkElement;
			Point p = e.GetPosition(element);
			if (element != null && e.LeftButton == MouseButtonState.Pressed && element.IsMouseCaptured)
			{
				Point currentPt = element.PointToScreen(p);
				// 计算实际位移
				Vector distance = Point.Subtract(currentPt, lastPoint);
				// 将实际位移结果应用到控件
				if (Left + distance.X >= 0 && Left + distance.X + ActualWidth < MaxPositionWidth)
					Left += distance.X;
				// Each axis is checked separately, so a drag stopped at one edge still moves along
				// the other axis. For example, with Left 100, ActualWidth 200, a 1920-wide screen
				// and distance.X 50, the sum 100+50+200=350 is below 1920, so Left becomes 150; a
				// step that would make Left negative is dropped.
				if (Top + distance.Y >= 0 && Top + distance.Y + ActualHeight < MaxPositionHeight)
					Top += distance.Y;
				// This updates even when a step was rejected, so the next delta is measured from
				// the current cursor position and rejected movement is not replayed.
				lastPoint = currentPt;
			}
		}
		#endregion
		
		#region 菜单项单击事件处理
		
		private void InsertInkItem_Click(object sender, RoutedEventArgs e){
			OnInsertInk(this, EventArgs.Empty);
		}
		
		/// <summary>
		/// Exit and Clear pass the clicked menu item as sender instead of this window.
		/// </summary>
		private void ExitItem_Click(object sender, RoutedEventArgs e){
			OnExit(sender, EventArgs.Empty);
		}
		
		private void ClearItem_Click(object sender, RoutedEventArgs e){
			OnClear(sender, EventArgs.Empty);
		}
		
		/// <summary>
		/// The sender is the clicked submenu item, whose Tag holds its 1-based slide index.
		/// </summary>
		private void GotoItem_Click(object sender, RoutedEventArgs e){
			OnGotoSlide(sender, EventArgs.Empty);
		}
		
		private void ShowToolboxItem_Click(object sender, RoutedEventArgs e){
			OnShowToolbox(this, EventArgs.Empty);
		}
		#endregion
		
		/// <summary>
		/// This is null until GetContextMenu builds the menu; later calls reuse it.
		/// </summary>
		private ContextMenu contextMenu;
		private IEnumerable<string> slides;
		/// <summary>
		/// The screen-space cursor position from the previous drag step.
		/// </summary>
		Point lastPoint;
		
		private readonly static string gotoSlideNameFormat = SR.Get("Text.Goto");
		
		/// <summary>
		/// Read once when the type is initialized; these values are the upper bounds for dragging.
		/// </summary>
		private readonly static double MaxPositionWidth = SystemParameters.PrimaryScreenWidth;
		private readonly static double MaxPositionHeight = SystemParameters.PrimaryScreenHeight;

	}
}

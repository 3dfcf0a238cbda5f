/*
 * Checks that SR.Get returns the expected Chinese menu text for each of six resource keys, so a
 * changed resource string fails this test.
 */
using Xunit;

namespace BelraRio.AddIns.PowerPoint.Controls.Tests
{
	public class SRTests
	{
		[Fact]
		public void GetReturnsEachMenuText()
		{
			Assert.Equal("插入墨水", SR.Get("Text.InsertInk"));
			Assert.Equal("清除墨水", SR.Get("Text.ClearInk"));
			Assert.Equal("保存墨水", SR.Get("Text.SaveInk"));
			Assert.Equal("跳转到", SR.Get("Text.Goto"));
			Assert.Equal("显示工具", SR.Get("Text.ShowToolbox"));
			Assert.Equal("退出PPT", SR.Get("Text.Exit"));
		}
	}
}

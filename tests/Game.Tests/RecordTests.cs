/*
 * Builds csBannerInfo from string fields and checks how the status, OS and type codes become
 * IsEnable, OSType and BannerType: status "R" enables the banner while "r" and "D" do not, and the
 * seventh argument becomes Content2.
 */
using Xunit;

public class RecordTests : HostTest
{
    [Theory]
    [InlineData("R", "2", "4", true, csBannerInfo.OS.ANDROID, csBannerInfo.Type.JumpFile)]
    [InlineData("r", "1", "9", false, csBannerInfo.OS.IOS, csBannerInfo.Type.Nothing)]
    [InlineData("D", "0", "1", false, csBannerInfo.OS.ALL, csBannerInfo.Type.Link)]
    public void BannerInfoReadsStatusOsAndType(string status, string os, string type, bool enabled, csBannerInfo.OS expectedOs, csBannerInfo.Type expectedType)
    {
        var banner = new csBannerInfo("1", status, "img", os, type, "url", "url2", "", "");
        Assert.Equal((enabled, expectedOs, expectedType, "url2"), (banner.IsEnable, banner.OSType, banner.BannerType, banner.Content2));
    }
}

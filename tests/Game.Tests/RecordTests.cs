using Xunit;

public class RecordTests : HostTest
{
    private static csCoinInfo Coin(string type, string identity, string maxPurchase)
    {
        return new csCoinInfo("12", "name", "120", "", "pay", false, 0, type, identity, null, maxPurchase);
    }

    [Fact]
    public void CoinInfoShiftsItsTypeAndKnowsConsumablesIdentityAndLimit()
    {
        csCoinInfo c = Coin("C", "FL", "0");
        Assert.Equal((csCoinInfo.CoinType.Coin, true, csCoinInfo.CoinIdentityKind.FL, int.MaxValue, 12), (c.Type, c.IsConsumable, c.Identity, c.MaxPurchase, c.CoinId));
        c = Coin("N", "XX", "3");
        Assert.Equal((csCoinInfo.CoinType.NonConsumable, false, csCoinInfo.CoinIdentityKind.NR, 3), (c.Type, c.IsConsumable, c.Identity, c.MaxPurchase));
        Assert.Equal(csCoinInfo.CoinType.None, Coin("Gem", "NS", "").Type);
    }

    [Theory]
    [InlineData("R", "2", "4", true, csBannerInfo.OS.ANDROID, csBannerInfo.Type.JumpFile)]
    [InlineData("r", "1", "9", false, csBannerInfo.OS.IOS, csBannerInfo.Type.Nothing)]
    [InlineData("D", "0", "1", false, csBannerInfo.OS.ALL, csBannerInfo.Type.Link)]
    public void BannerInfoReadsStatusOsAndType(string status, string os, string type, bool enabled, csBannerInfo.OS expectedOs, csBannerInfo.Type expectedType)
    {
        var banner = new csBannerInfo("1", status, "img", os, type, "url", "url2", "", "");
        Assert.Equal((enabled, expectedOs, expectedType, "url2"), (banner.IsEnable, banner.OSType, banner.BannerType, banner.Content2));
    }

    [Theory]
    [InlineData("Y", "Y", csGachaMissionInfo.CellTypes.Received, "Cell01")]
    [InlineData("Y", "N", csGachaMissionInfo.CellTypes.Clear, "Cell00")]
    [InlineData("N", "Y", csGachaMissionInfo.CellTypes.NotClear, "Cell01")]
    public void GachaMissionCellTypeNeedsClearBeforeReceived(string clear, string received, csGachaMissionInfo.CellTypes cell, string cellName)
    {
        var mission = new csGachaMissionInfo("1", "t", "c", "Z", "LoginTotal", "7", "1", "3", clear, received);
        Assert.Equal((cell, cellName), (mission.CellType, mission.CellTypeName()));
        Assert.Equal((csGachaMissionInfo.StatusTypes.Z, csGachaMissionInfo.GachaMissionType.LoginTotal, 3), (mission.Status, mission.MissionType, mission.Sort));
    }

    [Fact]
    public void GachaResultCardNumberIsCoinPlusOne()
    {
        var result = new csGachaResultInfo("7", "text", 9);
        Assert.Equal((10, 7, false), (result.CardNumber, result.TargetIndex, result.ShowEffect));
    }

    [Fact]
    public void DoubtPartInfoClampsCountsAndReadsDoorAndHint()
    {
        var part = new csDoubtPartInfo("1", "q", "good", "bad", -2, 5, 0, -1, "T", "Y");
        Assert.Equal((0, 1, 1, csDoubtPartInfo.DoorKind.Left, true), (part.ComboCount, part.TotalNumber, part.CurrentNumber, part.Answer, part.Hint));
        part = new csDoubtPartInfo("2", "q", "good", "bad", 3, 5, 4, 2, "D", "y");
        Assert.Equal((3, 4, 2, csDoubtPartInfo.DoorKind.Right, false), (part.ComboCount, part.TotalNumber, part.CurrentNumber, part.Answer, part.Hint));
        Assert.Equal(csDoubtPartInfo.DoorKind.None, new csDoubtPartInfo("3", "", "", "", 0, 0, 1, 1, "t", "").Answer);
    }
}

using Xunit;
using Agilent.BasebandStudio.Visa;

public class SmokeTests
{
    [Fact]
    public void LanResourceGivesLanSession()
    {
        Assert.IsType<LanIOSession>(InstrumentIOManager.CreateSession("TCPIP0::127.0.0.1::5025::SOCKET"));
    }
}

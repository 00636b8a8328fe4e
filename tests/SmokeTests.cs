using Xunit;

public class SmokeTests
{
    [Fact]
    public void StartShowsMainScreen()
    {
        TestGame.Start();
        string s = TestGame.Show();
        Assert.Contains("m_mainPanel", s);
        TestGame.Do("call Canvas/m_mainPanel playGameBtn");
        TestGame.Do("wait 3");
        Assert.Contains("plates:", TestGame.Show());
    }
}

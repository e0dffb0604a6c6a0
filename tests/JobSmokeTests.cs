using UnityEngine;
using Xunit;

public class JobSmokeTests
{
    [Fact]
    public void StartShowsTheWarningThenHome()
    {
        Driver.Start();
        Assert.Contains("== Warning ==", Driver.Do("show"));
        string home = Driver.Do("click Continue", "show");
        Assert.Contains("== Home ==", home);
        Assert.Empty(Debug.errors);
    }
}

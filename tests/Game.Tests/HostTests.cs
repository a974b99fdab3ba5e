/*
 * Feeds a script to the host: wait 1 runs 30 frames, scene prints the time, and quit skips the
 * rest.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class HostTests : GameTest
{
    [Fact]
    public void ScriptRunsFramesPrintsTheSceneAndStopsAtQuit()
    {
        mHost.Run(new StringReader("wait 1\nscene\nquit\nwait 5\n"));

        Assert.Equal(30, Time.frameCount);
        Assert.Contains("scene \"\" at 1.00 s", mOutput.ToString());
        Assert.DoesNotContain("> wait 5", mOutput.ToString());
    }
}

/*
 * Tests the game's reminders and ad banner by starting it with saved notification IDs or a running
 * ad server, then checking the log, the saved data and the shown objects. AdServer runs a Python
 * ad server from the stubs folder on a free loopback port and points http_proxy at it, so requests
 * made by the stub WWW reach it. Disposing the Server kills that process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>Local reminders and the cross-promotion banner.</summary>
public class DeviceTests : GameTest
{
    [Fact]
    public void BackgroundSchedulesFourRemindersAndForegroundCancelsThem()
    {
        Environment.SetEnvironmentVariable("LAUNCH_NOTIFICATION", "5");
        Start(("NotifIDs", "3-4"), ("currentNotificationID", 4));
        Assert.Contains("[notification] cancelled 4", Log);
        Assert.Contains("[analytics] OpenWithNotification 1", Log);
        Run("pause");
        Assert.Equal("5-6-7-8", PlayerPrefs.GetString("NotifIDs"));
        // A reminder day is 86400 s, so the four reminders are due in 86400, 259200, 432000 and
        // 604800 s.
        foreach (var days in new[] { 1, 3, 5, 7 }) Assert.Contains("in " + days * 86400 + " s: 3D Tower Shooter: ", Log);
        Run("resume");
        Assert.Contains("[notification] cancelled 8", Log);
        Assert.False(PlayerPrefs.HasKey("NotifIDs"));
    }

    [Fact]
    public void TheBannerAndIconComeFromTheAdServerUnlessPausedOrDown()
    {
        using (AdServer())
        {
            Start();
            Run("wait 0.1");
            Assert.Equal(new Vector2(600, 187.5f), ((RectTransform)Obj("AdImage").transform).sizeDelta);
            Assert.Equal("Play Block Runner", Text("AdIconText"));
            Run("click AdIcon", "click CloseAdButton");
            Assert.Contains("[url opened] https://store.example/apps/com.example.blockrunner", Log);
            Assert.False(Shown("AdBanner"));
            GerenteCruzado.instance.ShowAd();
            Run("click AdImage");
            // Splitting on the store URL gives three parts, so the URL was opened twice: once by
            // the icon click and once by the banner click.
            Assert.Equal(3, Log.Split("[url opened] https://store.example/apps/com.example.blockrunner").Length);
        }
        using (AdServer("--paused"))
        {
            Start();
            Run("wait 0.1");
            Assert.False(Shown("AdBanner") || Shown("AdIconParent"));
        }
        // The last server was killed, but http_proxy still names its port, so this Start finds no
        // ad server.
        Start();
        Run("wait 0.1", "click PlayButton");
        Assert.False(Shown("AdBanner") || Shown("AdIconParent"));
        Assert.Equal(GameState.InGame, GameController.gameState);
    }

    /// <summary>The ad server stand-in on a free port, with http_proxy pointing at it.</summary>
    static Server AdServer(string flag = "")
    {
        var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        // Port 0 lets the system choose a free port; the listener is stopped at once so that the
        // server can bind that port.
        listener.Stop();
        var dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
        var server = Process.Start("python3", $"{Path.Combine(dir, "stubs", "adserver", "server.py")} --port {port} {flag}");
        // Tries to connect every 50 ms; once tries reaches 100 the filter no longer catches, so
        // the 101st failure throws after about 5 s of waiting.
        for (var tries = 0; ; tries++)
            try { new TcpClient("127.0.0.1", port).Dispose(); break; }
            catch (SocketException) when (tries < 100) { System.Threading.Thread.Sleep(50); }
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        return new Server { process = server };
    }

    sealed class Server : IDisposable
    {
        public Process process;

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}

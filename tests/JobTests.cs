/*
 * Runs the app's jobs end to end. One ticket server and the scene registry are set up once for the
 * class, and each test starts from an empty object list and its own settings folder. Each test
 * then types console commands through Scenes.Do and checks shown texts, colors, dropdown options,
 * the loaded scene and the saved settings file. UtilityTests checks Utility.CheckIsUrlFormat
 * against a URL, text with one inside, and empty and blank input.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

// Each job of the app, driven through the example's scenes as its console does, against the server
// replacement started in-process on a free loopback port.
public class JobTests
{
    static readonly string host;

    /// <summary>
    /// A static constructor runs once before the first test, so every test shares the one server
    /// and the registered scenes.
    /// </summary>
    static JobTests()
    {
        WebApplication server = TicketServer.Create(new[] { "--urls", "https://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
        server.Start();
        Scenes.Register();
        host = new Uri(server.Urls.First()).Authority;
    }

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every one. A fresh temporary
    /// folder keeps saved settings apart, clearing all drops even kept objects that LoadScene would
    /// leave, and GameController.shared is emptied.
    /// </summary>
    public JobTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        GameObject.all.Clear();
        GameController.shared = null;
    }

    static string SavedSettings => File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat");

    /// <summary>
    /// Find skips inactive objects, so this throws when the named text is absent or hidden.
    /// </summary>
    static Text Shown(string name) => GameObject.Find(name).GetComponent<Text>();

    static string[] Options(string name) => GameObject.Find(name).GetComponent<Dropdown>().options.Select(o => o.text).ToArray();

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Scenes.Do(command);
    }

    static void LogIn(string password)
    {
        SceneManager.LoadScene("Home");
        Run("click Settings", "type Host " + host, "type Login admin", "type Password " + password, "click Close");
    }

    static void ToEvents()
    {
        LogIn("secret");
        Run("click Start", "click Confirm");
    }

    [Fact]
    public void StartUpSetsFrameRateAndKeepsOneController()
    {
        // The frame rate is zeroed first, so the 30 asserted below can only come from loading
        // Home.
        Application.targetFrameRate = 0;
        SceneManager.LoadScene("Home");
        GameController first = GameController.shared;
        // Loading Home again must neither add a second GameController object nor replace the
        // shared one.
        SceneManager.LoadScene("Home");
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Same(first, GameController.shared);
        Assert.Single(GameObject.all, o => o.name == "GameController");
    }

    [Fact]
    public void SettingsAreSavedAndShownAgain()
    {
        LogIn("secret");
        // The test expects reopening Settings to replace the unsaved "elsewhere" with the host
        // saved at login.
        Run("type Host elsewhere", "click Settings");
        Assert.Equal(host, GameObject.Find("Host").GetComponent<InputField>().text);
        Assert.Contains("\"login\":\"admin\"", SavedSettings);
    }

    [Fact]
    public void LogInRightAndWrong()
    {
        LogIn("wrong");
        Button start = GameObject.Find("Start").GetComponent<Button>();
        Assert.Equal(("Wrong login or password", Color.red), (Shown("Status").text, Shown("Status").color));
        Assert.False(start.interactable);
        Run("type Password secret", "click Close");
        Assert.Equal(("CONNECTED!", Color.green), (Shown("Status").text, Shown("Status").color));
        Assert.True(start.interactable);
        Assert.Contains("\"isLoggedIn\":true", SavedSettings);
    }

    [Fact]
    public void MalformedSettingsFileIsIgnored()
    {
        File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", "not json");
        SceneManager.LoadScene("Home");
        // A file that is not JSON must not stop Home from loading: the status reads Connecting...
        // and the host stays empty.
        Assert.Equal("Connecting...", Shown("Status").text);
        Assert.Equal("", GameController.shared.host);
    }

    [Fact]
    public void DomainIsListedAndConfirmed()
    {
        LogIn("secret");
        Run("click Start");
        Assert.Equal(new[] { "City Hall", "Open Air Park" }, Options("Domains"));
        Run("click Back");
        Assert.Equal("Home", SceneManager.loadedScene);
        Run("click Start", "choose Domains 1", "click Confirm");
        Assert.Equal("SelectEvent", SceneManager.loadedScene);
        Assert.Equal(new[] { "24.04.2027 12:00 - Spring Festival" }, Options("Events"));
    }

    [Fact]
    public void EventIsListedAndShownInScanner()
    {
        ToEvents();
        Assert.Equal(new[] { "31.12.2026 20:00 - New Year Concert", "09.01.2027 18:30 - Winter Ballet" }, Options("Events"));
        Run("choose Events 1", "click Confirm");
        Assert.Equal("TicketScanner", SceneManager.loadedScene);
        Assert.Equal("09.01.2027 18:30 - Winter Ballet", Shown("Event").text);
        Run("click Back", "click Back");
        Assert.Equal("SelectDomain", SceneManager.loadedScene);
    }

    [Fact]
    public void TicketIsAcceptedOnce()
    {
        ToEvents();
        Run("click Confirm", "scan TICKET:1001,SIGN:7f3a9c");
        Assert.Equal(("OK", Color.green), (Shown("Info").text, Shown("Info").color));
        Assert.Equal(new[] { "501", "40.00", "0.00" }, new[] { "OrderID", "Price", "Discount" }.Select(n => Shown(n).text));
        // The same ticket scanned again is refused, because the server remembers used ticket IDs
        // while it runs.
        Run("click Close", "scan TICKET:1001,SIGN:7f3a9c");
        Assert.Equal(("Ticket already used", Color.red), (Shown("Info").text, Shown("Info").color));
        Run("click Close", "scan TICKET:1002,SIGN:7f3a9c");
        Assert.Equal(("Unknown ticket or wrong sign", Color.red), (Shown("Info").text, Shown("Info").color));
        // Text that is not a ticket leaves the info panel hidden, so Info cannot be found.
        Run("click Close", "scan not a ticket");
        Assert.Null(GameObject.Find("Info"));
        Run("click Back");
        Assert.Equal("SelectEvent", SceneManager.loadedScene);
    }
}

public class UtilityTests
{
    [Fact]
    public void UrlFormatMustBeTheWholeValue()
    {
        Assert.True(Utility.CheckIsUrlFormat("www.example.com/a?b=1"));
        Assert.False(Utility.CheckIsUrlFormat("see a.b now"));
        Assert.False(Utility.CheckIsUrlFormat(""));
        Assert.False(Utility.CheckIsUrlFormat("   "));
    }
}

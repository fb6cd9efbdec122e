// The host's part of the app: sets up in code the four scenes that the scripts load, wired as the
// scenes would be, loads Home and drives it from typed commands (see the README).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>
    /// Register must run first, because LoadScene looks the name up in SceneManager.scenes.
    /// Commands are read until input ends or a line is exactly quit.
    /// </summary>
    static void Main()
    {
        Register();
        SceneManager.LoadScene("Home");
        Print();
        string line;
        while ((line = Console.ReadLine()) != null && line != "quit")
            Do(line);
    }

    /// <summary>
    /// Maps each scene name to the method that builds it. The tests call this too, so every scene
    /// the scripts load must be listed here.
    /// </summary>
    public static void Register()
    {
        SceneManager.scenes["Home"] = Home;
        SceneManager.scenes["SelectDomain"] = SelectDomain;
        SceneManager.scenes["SelectEvent"] = SelectEvent;
        SceneManager.scenes["TicketScanner"] = TicketScanner;
    }

    /// <summary>
    /// Each element is its own object under the given name, because Do and the tests reach elements
    /// only through GameObject.Find by that name. While a given parent is inactive, the element is
    /// hidden and cannot be found.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return new GameObject(name, parent).AddComponent<T>();
    }

    static void Home()
    {
        Add<GameController>("GameController");
        Add<Init>("Init").frameRate = 30;
        Button settingsButton = Add<Button>("Settings");
        Button startButton = Add<Button>("Start");
        // Status, Host, Login, Password and Close are children of this window, so they can be
        // typed into or clicked only while the window is active.
        GameObject window = new GameObject("SettingsWindow");
        AdminUser adminUser = window.AddComponent<AdminUser>();
        adminUser.connectionStatusText = Add<Text>("Status", window);
        adminUser.startButton = startButton;
        SettingsVC settings = Add<SettingsVC>("Home");
        settings.settingsWindow = window;
        settings.windowAC = window.AddComponent<Animator>();
        settings.hostInputField = Add<InputField>("Host", window);
        settings.loginInputField = Add<InputField>("Login", window);
        settings.passwordInputField = Add<InputField>("Password", window);
        settingsButton.onClick.AddListener(settings.Show);
        Add<Button>("Close", window).onClick.AddListener(settings.Hide);
        // HomeVC shares the object named Home with SettingsVC. The Start button is also handed to
        // AdminUser above.
        startButton.onClick.AddListener(settings.gameObject.AddComponent<HomeVC>().Play);
    }

    static void SelectDomain()
    {
        GameObject screen = new GameObject("SelectDomain");
        AdminDomain adminDomain = screen.AddComponent<AdminDomain>();
        adminDomain.selectDomainDropdown = Add<Dropdown>("Domains");
        adminDomain.confirmButton = Add<Button>("Confirm");
        adminDomain.confirmButton.onClick.AddListener(adminDomain.ConfirmSelectedDomain);
        // Back is served by a SelectDomainVC added to the same object as AdminDomain.
        Add<Button>("Back").onClick.AddListener(screen.AddComponent<SelectDomainVC>().Back);
    }

    static void SelectEvent()
    {
        GameObject screen = new GameObject("SelectEvent");
        TicketEvent ticketEvent = screen.AddComponent<TicketEvent>();
        ticketEvent.selectEventDropdown = Add<Dropdown>("Events");
        ticketEvent.confirmButton = Add<Button>("Confirm");
        ticketEvent.confirmButton.onClick.AddListener(ticketEvent.ConfirmSelectedEvent);
        Add<Button>("Back").onClick.AddListener(screen.AddComponent<SelectEventVC>().Back);
    }

    static void TicketScanner()
    {
        // One camera object is shared by TicketScannerVC and TicketManager.
        QRCodeDecodeController camera = Add<QRCodeDecodeController>("Camera");
        TicketScannerVC scanner = Add<TicketScannerVC>("TicketScanner");
        scanner.e_qrController = camera;
        scanner.eventText = Add<Text>("Event");
        Add<Button>("Back").onClick.AddListener(scanner.Back);
        TicketManager manager = Add<TicketManager>("TicketManager");
        manager.e_qrController = camera;
        // The info fields and Close are children of the panel, so they drop out of Find and Print
        // while it is inactive.
        GameObject panel = manager.infoPanel = new GameObject("InfoPanel");
        manager.infoText = Add<Text>("Info", panel);
        manager.ticketIdValueText = Add<Text>("TicketID", panel);
        manager.orderIdValueText = Add<Text>("OrderID", panel);
        manager.priceValueText = Add<Text>("Price", panel);
        manager.discountValueText = Add<Text>("Discount", panel);
        Add<Button>("Close", panel).onClick.AddListener(manager.HideInfo);
        // Nothing in the scripts hands the scanned text on; the scene does.
        camera.onScanFinished = manager.qrScanFinished;
    }

    // One typed command: click NAME, type NAME TEXT, choose NAME INDEX, scan TEXT. As in Unity, what
    // a handler throws is logged and the program goes on.
    public static void Do(string line)
    {
        // The split gives at most three parts, so the text may hold spaces: "type Host a b" gives
        // type, Host and "a b". The scan branch ignores the split and takes everything after the
        // five characters of "scan ".
        string[] words = line.Split(' ', 3);
        // This is null when no name was given or no active element has it, which makes click, type
        // and choose fall through to unknown.
        GameObject element = words.Length > 1 ? GameObject.Find(words[1]) : null;
        string text = words.Length > 2 ? words[2] : "";
        try
        {
            if (words[0] == "click" && element?.GetComponent<Button>() is Button button)
            {
                if (button.interactable)
                    button.onClick.Invoke();
                else
                    Console.WriteLine(words[1] + " is disabled");
            }
            else if (words[0] == "type" && element?.GetComponent<InputField>() is InputField field)
                field.text = text;
            else if (words[0] == "choose" && element?.GetComponent<Dropdown>() is Dropdown dropdown
                && int.TryParse(text, out int index) && index >= 0 && index < dropdown.options.Count)
                dropdown.value = index;
            else if (words[0] == "scan" && GameObject.Find("Camera") is GameObject camera)
                camera.GetComponent<QRCodeDecodeController>().Decode(line.Substring(5));
            else
            {
                // Returning here skips Print, so only handled commands show the scene again.
                Console.WriteLine("unknown command, name or option: " + line);
                return;
            }
        }
        catch (Exception e)
        {
            // A handler that throws is logged, and the scene is still printed after.
            Debug.Log(e);
        }
        Print();
    }

    // The loaded scene and every active element.
    public static void Print()
    {
        // Elements appear in creation order; those under an inactive parent are left out.
        Console.WriteLine("== " + SceneManager.loadedScene);
        foreach (GameObject element in GameObject.all.Where(o => o.activeInHierarchy))
        {
            if (element.GetComponent<Text>() is Text label)
                Console.WriteLine("  " + element.name + ": \"" + label.text + "\" " + ColorName(label.color));
            if (element.GetComponent<InputField>() is InputField field)
                Console.WriteLine("  " + element.name + ": [" + field.text + "]");
            if (element.GetComponent<Button>() is Button button)
                Console.WriteLine("  <" + element.name + ">" + (button.interactable ? "" : " (disabled)"));
            if (element.GetComponent<Dropdown>() is Dropdown dropdown)
                Console.WriteLine("  " + element.name + (dropdown.interactable ? "" : " (disabled)") + ": "
                    + string.Join(" | ", dropdown.options.Select((o, i) => i + " " + o.text + (i == dropdown.value ? " *" : ""))));
        }
    }

    static string ColorName(Color color)
    {
        // The color is compared field by field against the three named colors. Any other color,
        // white included, prints as white.
        return color.Equals(Color.green) ? "green" : color.Equals(Color.red) ? "red" : color.Equals(Color.grey) ? "grey" : "white";
    }
}

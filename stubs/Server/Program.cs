// Replaces the real ticket server, which can't be had here: the three endpoints the app posts to,
// doing the work on data.json beside it. Sessions and used tickets live while it runs.
using System.Collections.Concurrent;
using System.Globalization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;

TicketServer.Create(args).Run();

public static class TicketServer
{
    public static WebApplication Create(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        // A self-signed certificate made at start serves HTTPS.
        X509Certificate2 certificate = new CertificateRequest("CN=localhost", ECDsa.Create(), HashAlgorithmName.SHA256)
            .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.ConfigureHttpsDefaults(https => https.ServerCertificate = certificate));
        builder.Services.ConfigureHttpJsonOptions(json => json.SerializerOptions.PropertyNamingPolicy = null);
        WebApplication app = builder.Build();

        Data data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
        ConcurrentDictionary<string, Session> sessions = new ConcurrentDictionary<string, Session>();
        HashSet<int> usedTickets = new HashSet<int>();

        app.MapPost("/api/login.php", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            User user = data.users.FirstOrDefault(u => u.login == form["login"] && u.password == form["password"]);
            if (user == null)
                return Error(1, "Wrong login or password");
            string id = Guid.NewGuid().ToString("N");
            sessions[id] = new Session { user = user };
            return Results.Json(new { success = true, PHPSESSID = id });
        });

        app.MapPost("/api/domain.php", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            if (!sessions.TryGetValue(form["PHPSESSID"].ToString(), out Session session))
                return Error(2, "Not logged in");
            if (form["action"] == "domains")
                return Results.Json(data.domains.Where(d => session.user.domains.Contains(d.DomainID))
                    .Select(d => new { id = d.DomainID, d.DomainID, d.name }));
            if (form["action"] != "set_domain")
                return Error(3, "Unknown action");
            if (!int.TryParse(form["DomainID"], out int domainId) || !session.user.domains.Contains(domainId))
                return Error(3, "This domain is not yours");
            session.domainId = domainId;
            return Results.Json(new { success = true });
        });

        app.MapPost("/api/ticket.php", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            if (!sessions.TryGetValue(form["PHPSESSID"].ToString(), out Session session))
                return Error(2, "Not logged in");
            if (form["action"] == "ticket_events")
                return Results.Json(data.events.Where(e => e.DomainID == session.domainId).Select(e => new
                {
                    id = e.EventID, e.EventID, e.name, e.date, e.time,
                    datetime_formatted = DateTime.Parse(e.date + " " + e.time, CultureInfo.InvariantCulture).ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture)
                }));
            if (form["action"] != "use_ticket")
                return Error(3, "Unknown action");
            Ticket ticket = data.tickets.FirstOrDefault(t => t.TicketID.ToString() == form["TicketID"] && t.signature == form["sign"]);
            if (ticket == null)
                return Error(4, "Unknown ticket or wrong sign");
            if (ticket.EventID.ToString() != form["EventID"])
                return Answer(ticket, 5, "Ticket of another event");
            lock (usedTickets)
                if (!usedTickets.Add(ticket.TicketID))
                    return Answer(ticket, 6, "Ticket already used");
            return Answer(ticket, 0, "Ticket accepted");
        });
        return app;
    }

    static IResult Error(int code, string message)
    {
        return Results.Json(new { success = false, error_code = code, error_message = message });
    }

    static IResult Answer(Ticket ticket, int code, string message)
    {
        return Results.Json(new
        {
            success = code == 0, error_code = code, error_message = code == 0 ? "" : message, message,
            TicketID = ticket.TicketID.ToString(), OrderID = ticket.OrderID.ToString(), ticket.price, ticket.discount
        });
    }
}

record Data(User[] users, Domain[] domains, Event[] events, Ticket[] tickets);
record User(string login, string password, int[] domains);
record Domain(int DomainID, string name);
record Event(int EventID, int DomainID, string name, string date, string time);
record Ticket(int TicketID, int EventID, string signature, int OrderID, string price, string discount);

class Session
{
    public User user;
    public int domainId;
}

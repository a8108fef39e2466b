// Stand-in for the game's highscore server (www.games.example): it keeps the scores that it is sent while it runs
// and answers a game's ten best as XML. It listens on 127.0.0.1 at the port that its command line gives.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

List<(string Game, string Name, long Score)> scores = new List<(string Game, string Name, long Score)>();
WebApplication app = WebApplication.Create();

app.MapPost("/games/silverlightgamesubmit89382.php", (string game, string name, long score) =>
{
    lock (scores)
    {
        scores.Add((game, name, score));
    }
    return "Score saved";
});

app.MapGet("/games/silverlightgamesget79865.php", (string game) =>
{
    lock (scores)
    {
        IEnumerable<XElement> best = scores.Where(s => s.Game == game).OrderByDescending(s => s.Score).Take(10)
            .Select(s => new XElement("entry", new XElement("name", s.Name), new XElement("score", s.Score)));
        return Results.Text(new XElement("highscores", best).ToString(SaveOptions.DisableFormatting), "text/xml");
    }
});

app.Run("http://127.0.0.1:" + args[0]);

namespace mmp1;

//Parse highscore value from file and write highscore to file
public static class HighscoreParser
{
    private const string PATH = "./Assets/Highscore.txt";

    public static string GetHighscore()
    {
        if (!File.Exists(PATH)) return "0";
        var text = File.ReadLines(PATH).FirstOrDefault();
        return string.IsNullOrEmpty(text) ? "0" : text;
    }

    public static void WriteHighscore(string score)
    {
        File.WriteAllText(PATH, score);
    }
}

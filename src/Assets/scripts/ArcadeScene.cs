/*
 * One arcade level's name and best time, saved and loaded as two lines in that order.
 */
using System.IO;

public class ArcadeScene
{
    public string Name = string.Empty;
    public float BestTime = 0f;

    public void Save(StringWriter sw)
    {
        sw.WriteLine(Name);
        sw.WriteLine(BestTime.ToString());
    }

    public void Load(StringReader sr)
    {
        Name = sr.ReadLine();
        BestTime = float.Parse(sr.ReadLine());
    }
}

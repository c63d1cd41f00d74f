using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start does, on PlayerPrefs of its own, and plays it with the
/// start's commands, its frames unpaced.
/// </summary>
public abstract class Play : IDisposable
{
    protected StringWriter output = new StringWriter();

    protected Play()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        File.Delete(PlayerPrefs.path);
        TJIap.answerPaid = false;
        TJApp.channel = "local";
        Console.SetOut(output);
        Restart();
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.path);
    }

    protected void Restart()
    {
        Engine.Reset();
        Scene.Build();
        Engine.Frame(0);
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
            Program.Do(line);
    }

    protected GameObject Get(string path)
    {
        return Program.Find(path);
    }

    protected bool Active(string path)
    {
        return Get(path).activeInHierarchy;
    }

    /// <summary>
    /// Drags each shape onto its own hole until Finish opens.
    /// </summary>
    protected void Win()
    {
        while (Active("Game"))
        {
            var shape = Get("Game/shapeRoot/#0").GetComponent<DragItem>();
            int hole = Enumerable.Range(0, UISingleton<Game>.instance.holeRoot.transform.childCount).First(i =>
                Get("Game/holeRoot/#" + i).GetComponent<DragItem>().shape == shape.shape
                && Get("Game/holeRoot/#" + i).GetComponent<DragItem>().shapeColor == shape.shapeColor);
            Do("drag Game/shapeRoot/#0 Game/holeRoot/#" + hole);
        }
        Assert.True(Active("Finish"));
    }
}

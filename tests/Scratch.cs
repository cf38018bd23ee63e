using System;
using System.Linq;
using Xunit;
using UnityEngine;
public class Scratch
{
    static void Dump(string tag)
    {
        Console.WriteLine("== " + tag + " state " + Scene.game.state.value + " net " + Scene.game.netState.value);
    }
    [Fact]
    public void Explore()
    {
        Scene.Start(p => System.IO.File.WriteAllText(p, System.IO.File.ReadAllText(p).Replace("\"ID\": \"\"", "\"ID\": \"eee00001\"").Replace("\"ACT\": \"\"", "\"ACT\": \"x\"")));
        Scene.Frames(1);
        Dump("start");
        Scene.game.ReplaceNetState(12);
        Scene.Frames(2);
        Dump("after 12");
        var v = Scene.View<GameBtnSetView>();
        Console.WriteLine("btnset " + (v != null));
        v.Exercise_Click();
        Scene.Frames(3);
        Dump("after exercise");
        var zhu = Scene.game.GetEntities().First(e => e.hasType && e.type.value == 1 && e.hasPosition);
        Scene.Click(new Vector3(zhu.position.value.x, zhu.position.value.y, 0));
        Dump("after zhu " + zhu.iD.value);
        Scene.Frames(2);
        Dump("after zhu+2");
        var wall = Scene.game.GetEntities().Where(e => e.hasType && e.type.value == 0 && e.hasCardOwner && e.cardOwner.value == 1 && e.hasPosition).ToArray();
        Console.WriteLine("wall " + wall.Length);
        var t = wall[10];
        Scene.Click(new Vector3(t.position.value.x, t.position.value.y, 0));
        Dump("after wall");
        Scene.Frames(5);
        Dump("after wall+5");
        foreach (var g in Scene.game.GetEntities().Where(e => e.hasCardOwner).GroupBy(e => e.cardOwner.value)) Console.WriteLine("owner " + g.Key + ": " + g.Count());
        Console.WriteLine("cur " + (Scene.game.hasCurPlayer ? Scene.game.curPlayer.player_id.ToString() : "-"));
    }
}

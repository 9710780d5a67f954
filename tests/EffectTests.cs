/*
 * Checks the level's visual effects: the opening banner and fades, canvas scaling, enemy colour
 * badges and health bars, particles during pause, and the daily reminder notification.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : LevelTest
{
    static GameObject Find(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;
    }

    [Fact]
    public void TheScreenEffectsRunTheirCourse()
    {
        Screen.SetResolution(2560, 1440, true);
        // Play starts at 2560x1440; the finally restores 1920x1080 for later tests, while the
        // canvas scalers must keep the resolution seen at start.
        try { Play(); } finally { Screen.SetResolution(1920, 1080, true); }
        var title = Find("BannerTitle").transform;
        Vector3 titleStart = title.position;
        Engine.Run(0.7f);
        Assert.NotEqual(titleStart, title.position);
        // By 3.5 s the opening is over: the fade rests at alpha 0.6, the level title is opaque,
        // and banner and goal are at full scale.
        Engine.Run(2.8f);
        Assert.Equal(0.6f, Find("Fade").GetComponent<Image>().color.a, 3);
        Assert.Equal(1f, Find("LevelTitle").GetComponent<Text>().color.a, 3);
        Assert.Equal(Vector3.one, Find("Banner").transform.localScale);
        Assert.Equal(Vector3.one, Find("Goal").transform.localScale);
        Assert.All(UnityEngine.Object.FindObjectsOfType<CanvasScaler>(), c => Assert.Equal(new Vector2(2560, 1440), c.referenceResolution));
        Assert.Equal("PathMiddle", UnityEngine.Object.FindObjectOfType<PathContainers>().ActualPath.name);

        var enemy = Enemies().First();
        var colour = enemy.GetComponent<PlayerEnemy>().MyColor;
        // The enemy's last child holds the badge, whose image takes the red, blue or green of the
        // enemy's colour.
        var badge = enemy.transform.GetChild(enemy.transform.childCount - 1).GetChild(0).GetComponent<Image>().color;
        Assert.Equal(colour == PlayerEnemy.TeamColor.Red ? Color.red : colour == PlayerEnemy.TeamColor.Blue ? Color.blue : Color.green, badge);
        var bar = UnityEngine.Object.FindObjectsOfType<FollowPosition>().Single(f => f.TargetPosition.parent == enemy.transform);
        Kill(enemy);
        Engine.Run(1.6f);
        Assert.False(bar);

        var particles = Find("Sparkles").GetComponent<ParticleSystem>();
        float t = particles.time;
        // Particle time keeps advancing while play is paused.
        L.Do("pause");
        Engine.Run(1);
        Assert.Equal(t + 1.02f, particles.time, 3);
    }

    [Fact]
    public void TheDailyReminderIsScheduled()
    {
        string log = Printed(() => Play());
        Assert.Contains("Notification 1 cancelled", log);
        var messages = UnityEngine.Object.FindObjectOfType<NotificationScript>().Notifications;
        // The reminder repeats every 86400 s (a day), first after 3600 s (an hour), with one of
        // the script's messages.
        Assert.Contains(messages, m => log.Contains("Notification 1 every 86400 s from 3600 s: Lane Defence: " + m));
    }
}

/*
 * Checks looks that change over game time. After Play the level numbers bob. In level 2 the
 * NextWave button grows and the radar gains a sprite after about three seconds. The road and the
 * base's position follow the screen size.
 */
using UnityEngine;
using Xunit;

public class LooksTests
{
    [Fact]
    public void ThePlayButtonPulsesTheLevelItemsBobAndTheRadarSweeps()
    {
        Player player = Session.Start("isTutOver=1", "tutorLevel2=1");
        player.Tap("Play");
        Transform number = GameObject.Find("LevelItem2/num").transform;
        float y = number.localPosition.y;
        Host.Run(1);
        Assert.NotEqual(y, number.localPosition.y);

        Session.Level("Level 2");
        UI2DSprite play = GameObject.Find("NextWave").GetComponent<UI2DSprite>();
        UI2DSprite radar = GameObject.Find("Radar").GetComponent<UI2DSprite>();
        Host.Run(2.9f);
        Assert.Equal(60, play.width);
        Assert.Null(radar.sprite2D);
        Host.Run(0.6f);

        Assert.True(play.width > 60);
        Assert.StartsWith("radar", radar.sprite2D.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnIphoneScreenShowsTheIphoneRoadAndAnIpadScreenMovesTheBase()
    {
        Session.Start("isTutOver=1");
        // A 1136 by 640 screen followed by a restart makes the start scene detect an iphone and
        // use the iphone road. A later fresh Start gives the ipad road and moves the base to 371,
        // -535.
        Screen.SetResolution(1136, 640, false);
        Session.Restart();
        Assert.Equal("iphone", StartScene.currentDevice);
        Session.Level("Level 2");

        Assert.NotNull(GameObject.Find("RoadIphone"));
        Assert.Null(GameObject.Find("RoadIpad"));

        Session.Start("isTutOver=1");
        Session.Level("Level 2");
        Assert.NotNull(GameObject.Find("RoadIpad"));
        Assert.Equal(new Vector3(371, -535, 0), GameObject.Find("Base").transform.localPosition);
    }
}

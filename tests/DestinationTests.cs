/*
 * Checks the drop zone through the stub engine. Each test builds a fresh scene with
 * Program.BuildScene, moves the clock by hand with Time.Step and reads back the texts, active
 * flags and counters that result. The cases cover the countdown after a disable and re-enable, a
 * delivery, a timeout with and without the remove-ads purchase, time limits for several distances,
 * and which colliders bring up the slider.
 */
using UnityEngine;
using Xunit;

public class DestinationTests
{
    static Destination Start(int distance)
    {
        var drop = Program.BuildScene(distance);
        // Time.time is 0 after NewScene, so this zero step runs only what was queued to fall due
        // at once, without moving the clock.
        Time.Step(0);
        return drop;
    }

    [Fact]
    public void CountdownStartsAfreshOnEachEnable()
    {
        var drop = Start(30);
        Assert.Equal("30m", drop.distanceText.text);
        Assert.Equal("19s", drop.timer.text);
        Assert.True(drop.destination.GetComponent<bl_MiniMapItem>().shown);
        // Six seconds pass in all. If the countdown carried on from before, it would read 13s, but
        // the test expects 18s, one below the fresh 19s.
        Time.Step(5);
        drop.gameObject.SetActive(false);
        drop.gameObject.SetActive(true);
        Time.Step(1);
        Assert.Equal("18s", drop.timer.text);
    }

    [Fact]
    public void Delivery()
    {
        var drop = Start(30);
        Program.Deliver(drop);
        Time.Step(2);
        Assert.False(drop.gameObject.activeSelf);
        Time.Step(30);
        Assert.Equal("0", drop.lostPassenger.text);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 0)]
    public void TimeOut(int removeAds, int adsShown)
    {
        // Preferences and ConsoliAds are shared static instances. The setting therefore carries
        // into later tests, and ads are counted as a difference from the count before.
        Preferences.Instance.RemoveAds = removeAds;
        int ads = ConsoliAds.Instance.adsShown;
        var drop = Start(30);
        var car = drop.Car.GetComponent<Rigidbody>();
        Time.Step(20);
        Assert.Equal("1", drop.lostPassenger.text);
        Assert.Equal("0", drop.timer.text);
        Assert.True(drop.YouWastedMyTime.gameObject.activeSelf);
        Assert.True(car.isKinematic);
        // By 23.5 s the car is free again, and the pick-ups object is either inactive or gone,
        // since FindGameObjectWithTag sees only active objects.
        Time.Step(3.5f);
        Assert.False(car.isKinematic);
        Assert.Null(GameObject.FindGameObjectWithTag("PassengerPickUps"));
        Assert.Equal(ads + adsShown, ConsoliAds.Instance.adsShown);
    }

    [Theory]
    [InlineData(49, 19, 19)]
    [InlineData(50, 29, 38)]
    [InlineData(70, 39, 48)]
    [InlineData(89, 54, 58)]
    [InlineData(90, 59, 59)]
    public void TimeLimitFollowsTheDistance(int distance, int least, int most)
    {
        // The timer text is parsed after its trailing s is dropped, e.g. "19s" gives 19.
        Assert.InRange(int.Parse(Start(distance).timer.text.TrimEnd('s')), least, most);
    }

    [Fact]
    public void SliderShowsOnlyForTheCarUntilItLeaves()
    {
        var drop = Start(30);
        var zone = drop.gameObject;
        var car = drop.Car.GetComponent<Collider>();
        var other = new GameObject("Other").AddComponent<Collider>();
        // A collider that is not the car's brings up no slider and leaves its value at 0 while it
        // stays.
        zone.SendMessage("OnTriggerEnter", other);
        Assert.False(drop.slider.gameObject.activeSelf);
        zone.SendMessage("OnTriggerEnter", car);
        Assert.True(drop.slider.gameObject.activeSelf);
        zone.SendMessage("OnTriggerStay", other);
        Assert.Equal(0, drop.slider.value);
        zone.SendMessage("OnTriggerExit", car);
        Assert.False(drop.slider.gameObject.activeSelf);
    }
}

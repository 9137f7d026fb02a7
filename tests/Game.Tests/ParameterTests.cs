/*
 * Feeds level-file parameter lines to the parameter classes and checks how missing values,
 * out-of-range values and trailing comments come out, then checks the box, segment and collision
 * maths that ammo hits rely on. Each test builds its objects directly from literals, so no shared
 * state or call order is involved.
 */
using TorreNor;
using UnityEngine;
using Xunit;

// The level file's parameter lines, parsed as GameLevel hands them over.
public class ParameterTests
{
    [Fact]
    public void DescentLineDefaultsClampsAndCutsComments()
    {
        // 9 and 1.5 are expected back as 6 and 1, and the baron pair repeats the pilot pair.
        DescentParameter d = new DescentParameter("9 1.5//comment");
        Assert.Equal(6, d.countPilot);
        Assert.Equal(1f, d.infantryChansePilot);
        Assert.Equal(6, d.countBaron);
        Assert.Equal(1f, d.infantryChanseBaron);
        d = new DescentParameter("2  0.5 // doubled and trailing spaces");
        Assert.Equal(new[] { 2f, 0.5f, 2f, 0.5f }, new[] { d.countPilot, d.infantryChansePilot, d.countBaron, d.infantryChanseBaron });

        // A round trip through ToString must give back all four values.
        DescentParameter back = new DescentParameter(new DescentParameter(2, 0.25f, 3, 0.5f).ToString());
        Assert.Equal(new[] { 2f, 0.25f, 3f, 0.5f }, new[] { back.countPilot, back.infantryChansePilot, back.countBaron, back.infantryChanseBaron });
    }

    [Fact]
    public void FrogGoodPilotAndKamikazeLinesFillMissingValues()
    {
        KamikazeParameter kamikaze = new KamikazeParameter("1.5");
        // With only the speed given, the wick times are expected to be 5 and 20.
        Assert.Equal(new[] { 1.5f, 5f, 20f }, new[] { kamikaze.moveSpeed, kamikaze.wickTimeMin, kamikaze.wickTimeMax });

        FrogParameter frog = new FrogParameter("10 20");
        Assert.Equal(new[] { 10f, 20f, 0f }, new[] { frog.frogMinTime, frog.frogMaxTime, frog.frogCount });

        GoodPilotParameter pilot = new GoodPilotParameter("5 15 30//baron off");
        Assert.Equal(new[] { 5f, 15f, 30f, 0f }, new[] { pilot.pilotMinTime, pilot.pilotMaxTime, pilot.baronMinTime, pilot.baronMaxTime });
    }

    [Fact]
    public void BonusChancesNormalizeTheAerobombShareAndTheBonusKinds()
    {
        // Bonus kind weights of 1 and 3 share a total of 4, so after Normalize they are expected
        // as 0.25 and 0.75.
        BonusChanses b = new BonusChanses("1 1 3");
        Assert.Equal(0f, b.earthquake);
        b.Normalize();
        Assert.Equal(0.2f, b[-1], 4);
        Assert.Equal(0.25f, b[0], 4);
        Assert.Equal(0.75f, b[1], 4);
        Assert.Equal(0f, b[2]);
    }

    [Fact]
    public void BoxAndSegmentGeometry()
    {
        // The corners are given in reverse order, yet start is (0, 1), so the box spans x 0..2 and
        // (2.5, 2) lies outside.
        Box box = new Box(new Vector2(2, 3), new Vector2(0, 1));
        Assert.Equal(new Vector2(0, 1), box.start);
        Assert.True(box.IsIn(new Vector2(1, 2)));
        Assert.False(box.IsIn(new Vector2(2.5f, 2)));

        Segment s = new Segment(new Vector2(0, 0), new Vector2(4, 0));
        // (1, 2) lies 2 off the segment, at a quarter of its length of 4.
        Vector2 k = s.GetDistanceK(new Vector2(1, 2));
        Assert.Equal(2f, k.x, 4);
        Assert.Equal(0.25f, k.y, 4);
        Assert.Equal(new Vector2(1, 0), s.GetPoint(k.y));
    }

    // What ammo hits: segments crossing, a shot entering a box, a splash circle against a box's side and corner.
    [Fact]
    public void CollisionsOfSegmentsCirclesAndBoxes()
    {
        Segment across = new Segment(new Vector2(0, 0), new Vector2(4, 4));
        Assert.Equal(new Vector2(2, 2), CollisionClass.GetIntersect(across, new Segment(new Vector2(0, 4), new Vector2(4, 0))).position);
        // The line x = 5 lies past this segment's end at x = 4, so there is no intersection.
        Assert.False(CollisionClass.GetIntersect(across, new Segment(new Vector2(5, 0), new Vector2(5, 4))).isExist);

        Box box = new Box(new Vector2(2, 0), new Vector2(4, 2));
        IntersectResult shot = CollisionClass.GetIntersect(new Segment(new Vector2(0, 1), new Vector2(3, 1)), box);
        Assert.True(shot.isExist);
        Assert.Equal(2f, shot.position.x, 4);

        Assert.Equal(new Vector2(3, 2), CollisionClass.GetIntersect(new Circle(new Vector2(3, 2.5f), 1), box).position);
        // The nearest box point is the corner (4, 2), about 0.71 away and within radius 1; from
        // (5, 3) the corner is about 1.41 away, out of reach.
        Assert.Equal(box.topRight, CollisionClass.GetIntersect(new Circle(new Vector2(4.5f, 2.5f), 1), box).position);
        Assert.False(CollisionClass.GetIntersect(new Circle(new Vector2(5, 3), 1), box).isExist);
    }
}

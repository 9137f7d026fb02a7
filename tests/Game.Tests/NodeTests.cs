using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class NodeTests
    {
        // Builds the shelves and nodes as PathClass.Generate does, then analyzes them.
        static void Build(IEnumerable<ShelfPosition> shelves)
        {
            // Shelf and Node keep static lists; both are emptied first so one test's layout never
            // mixes with the last one's.
            Shelf.Clear();
            Node.Clear();
            foreach (ShelfPosition p in shelves)
                Shelf.Add(new Shelf(p.x, p.y, p.width));
            // Analyze runs once, after the last shelf is added, so it sees the whole layout.
            Node.Analyze();
        }

        // Follows every choice a JumpEnemy can make from node towards target and checks that each way
        // steps one column on and ends at the target with a jump (JumpEnemy attacks only after one).
        static void AssertAllWaysReach(Node node, int target)
        {
            List<Node> next = node.shelfNodes[target];
            Assert.True(next.Count > 0, node.x + "," + node.y + " has no way to target " + target);
            foreach (Node step in next)
            {
                // Targets 0..2 lie to the left, so each step goes one column left; target 3, the
                // boss, lies right. From x = 5 towards target 0 the next step is at x = 4.
                Assert.Equal(node.x + (target < 3 ? -1 : 1), step.x);
                // A step may climb or drop at most two rows.
                Assert.True(Math.Abs(step.y - node.y) <= 2);
                // The last step must come from another shelf, that is, it must be a jump.
                if (step == Node.endNodes[target])
                    Assert.NotSame(node.shelf, step.shelf);
                else
                    AssertAllWaysReach(step, target);
            }
        }

        [Fact]
        public void ShippedLayoutLeadsFromEveryStartToTheFertilizersAndTheBoss()
        {
            GameLevel level = new GameLevel();
            level.FromString(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels", "intro.txt")));
            Build(level.shelfPositions);

            Assert.Equal(2, Node.endNodes[0].x);
            Assert.Equal(4, Node.endNodes[0].y);
            Assert.Equal(6, Node.endNodes[1].y);
            // All nine pairs of the first three starts and the three left targets.
            for (int start = 0; start < 3; start++)
                for (int target = 0; target < 3; target++)
                    AssertAllWaysReach(Node.startNodes[start], target);
            // Paratroopers land on any shelf cell of columns 4..9.
            foreach (Node node in Node.all)
                if (node.x >= 4 && node.x <= 9)
                    for (int target = 0; target < 4; target++)
                        AssertAllWaysReach(node, target);
            // Back-walkers start on the left and walk to the boss's cell.
            Assert.Same(Node.all.Find(n => n.x == 11 && n.y == 4), Node.endNodes[3]);
            for (int start = 3; start < 6; start++)
            {
                Assert.True(Node.startNodes[start].x <= 3);
                AssertAllWaysReach(Node.startNodes[start], 3);
            }
        }

        [Fact]
        public void GapsAreJumpedAroundAndCellsAreNotDoubled()
        {
            // Row 2 has a hole at column 6; the row 4 shelf, made first, takes the start cell (11, 4).
            Build(new[] { new ShelfPosition(3, 4, 9), new ShelfPosition(3, 2, 3), new ShelfPosition(7, 2, 4) });

            Assert.Single(Node.all, n => n.x == 11 && n.y == 4);
            Node beforeGap = Node.all.Find(n => n.x == 7 && n.y == 2);
            // Row 2 has no cell at column 6, so from (7, 2) towards target 0 the only way is up to
            // row 4.
            Assert.Equal(new[] { 4 }, beforeGap.shelfNodes[0].ConvertAll(n => n.y));
            for (int target = 0; target < 2; target++)
                AssertAllWaysReach(Node.startNodes[0], target);
            // The boss's cell lies on that shelf too, yet it is still entered with a jump.
            AssertAllWaysReach(Node.startNodes[4], 3);
            // The lower fertilizer is out of reach from row 2, so no way is offered there.
            Assert.Empty(Node.all.Find(n => n.x == 3 && n.y == 2).shelfNodes[1]);
        }
    }
}

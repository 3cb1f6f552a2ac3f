using System;
using System.Collections.Generic;
using JalvaLin;
using JalvaLin.States;
using Xunit;

namespace Octopede.Tests
{
    /// <summary>
    /// Enemy path finding (Enemy.SetDirectionFromCoordinates, the firewall check in Enemy.Step) and E_Firewall.Obstructed,
    /// through the stalker, which hunts the player's head, and the replicator's choice of food or head. Each test works in
    /// one go on the engine's thread on a loaded game, on a board cleared of firewalls and tail, and puts the game back as
    /// it was.
    /// </summary>
    [Collection("Game")]
    public class RuleEnemyTests
    {
        private readonly GameFixture game;

        public RuleEnemyTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void Stalker_HuntsTheHead_TakingTurnsOnEachAxisOnADiagonal_ThenStops()
        {
            List<(int, int)> path = OnBoard(12, 8, () =>
            {
                E_Stalker stalker = Activated(new E_Stalker(8, 6));
                List<(int, int)> cells = new List<(int, int)>();
                for (int i = 0; i < 7; i++)
                {
                    stalker.Update(GameFixture.Time);
                    cells.Add((stalker.Pawn.XCoord, stalker.Pawn.YCoord));
                }
                stalker.DoDamage(1);
                return cells;
            });

            // From (8, 6) to the head at (12, 8), x and y differ by 4 and 2. It alternates x then
            // y until the rows match at (10, 8), then goes straight along x and stays on the head.
            Assert.Equal(new[] { (9, 6), (9, 7), (10, 7), (10, 8), (11, 8), (12, 8), (12, 8) }, path);
        }

        /// <summary>
        /// The stalker starts at (8, row) with the head at (14, row), so it heads right. Walls: F a firewall, D a destroyed
        /// firewall, T a piece of the player's tail.
        /// </summary>
        [Theory]
        [InlineData(6, "F9,6", 8, 7)]              // turns down first
        [InlineData(6, "F9,6 F8,7", 8, 5)]         // then up
        [InlineData(6, "F9,6 F8,7 F8,5", 9, 6)]    // boxed in: goes in
        [InlineData(6, "D9,6", 9, 6)]              // a destroyed firewall is no wall
        [InlineData(6, "T9,6", 8, 7)]              // the tail is a wall too
        [InlineData(30, "F9,30", 8, 29)]           // off the board is a wall
        public void Enemy_SteersAroundWalls_DownThenUp_WhenHeadingRight(int row, string walls, int x, int y)
        {
            (int, int) cell = OnBoard(14, row, () =>
            {
                E_Stalker stalker = Activated(new E_Stalker(8, row));
                foreach (string wall in walls.Split(' '))
                {
                    string[] at = wall.Substring(1).Split(',');
                    int wx = int.Parse(at[0]), wy = int.Parse(at[1]);
                    if (wall[0] == 'T')
                    {
                        OctopedeGame.Instance.Player.Tail.Add(new TailPiece(wx, wy));
                        continue;
                    }
                    E_Firewall firewall = new E_Firewall(wx, wy);
                    // Destroyed and still put in the grid, so the check has to skip it rather than
                    // just find the cell empty.
                    if (wall[0] == 'D')
                        firewall.Destroy();
                    E_Firewall.Firewalls[wx, wy] = firewall;
                }
                // One update is one step, because OnBoard sets the step time high.
                stalker.Update(GameFixture.Time);
                stalker.DoDamage(1);
                return (stalker.Pawn.XCoord, stalker.Pawn.YCoord);
            });

            Assert.Equal((x, y), cell);
        }

        [Fact]
        public void Replicator_HuntsTheHeadWhileNoFoodIsFree_ThenTakesFoodThatSpawns()
        {
            (bool, bool) hunted = OnBoard(20, 15, () =>
            {
                // Foods is copied so the real list can be emptied and then refilled.
                List<E_Pickup> foods = new List<E_Pickup>(E_Pickup.Foods);
                try
                {
                    E_Pickup.Foods.Clear();
                    E_Replicator replicator = Activated(new E_Replicator(10, 5));
                    replicator.Update(GameFixture.Time); // its first search
                    // The list is empty, so the first search finds no food.
                    bool noFood = replicator.Food == null;
                    // Its next search has to find this pickup, so the test relies on it counting
                    // as food.
                    E_Pickup food = Activated(new E_Pickup(10, 25, true));
                    replicator.Update(GameFixture.Time);
                    bool tookFood = replicator.Food == food;
                    replicator.DoDamage(1);
                    return (noFood, tookFood);
                }
                finally
                {
                    E_Pickup.Foods.Clear();
                    E_Pickup.Foods.AddRange(foods);
                }
            });

            Assert.Equal((true, true), hunted);
        }

        /// <summary>Steps an enemy through its 25 inactive steps.</summary>
        private static T Activated<T>(T enemy) where T : Enemy
        {
            // Each update counts as a step only inside OnBoard. Elsewhere, 25 updates may leave
            // the enemy inactive.
            for (int i = 0; i < 25; i++)
                enemy.Update(GameFixture.Time);
            Assert.True(enemy.Active);
            return enemy;
        }

        /// <summary>
        /// Runs the work on a loaded game with the head at the given cell, no firewall, no tail, and every update a step;
        /// then puts back the head, tail, firewalls and step time.
        /// </summary>
        private T OnBoard<T>(int headX, int headY, Func<T> work)
        {
            // A new game starts only when none is loaded or it is still loading, so the tests
            // share one game.
            if (game.Run(() => OctopedeGame.Instance == null || OctopedeGame.Instance.Player == null
                    || Engine.Instance.ActiveState is LoadingState))
                game.NewGame();

            return game.Run(() =>
            {
                Pede player = OctopedeGame.Instance.Player;
                int x = player.Pawn.XCoord, y = player.Pawn.YCoord;
                // Copied because the same list is cleared below.
                List<TailPiece> tail = new List<TailPiece>(player.Tail);
                // A shallow copy: the same firewall objects go back into the grid afterwards.
                E_Firewall[,] firewalls = (E_Firewall[,])E_Firewall.Firewalls.Clone();
                float sinceStep = OctoObject.TimeSinceStep;
                try
                {
                    player.Tail.Clear();
                    Array.Clear(E_Firewall.Firewalls, 0, E_Firewall.Firewalls.Length);
                    // Large enough that every update counts as a step.
                    OctoObject.TimeSinceStep = 1000;
                    player.Pawn.SetPosition(headX, headY);
                    return work();
                }
                finally
                {
                    // Restored in finally, so an assertion failing inside work doesn't leave the
                    // board changed for later tests.
                    player.Pawn.SetPosition(x, y);
                    player.Tail.Clear();
                    player.Tail.AddRange(tail);
                    Array.Copy(firewalls, E_Firewall.Firewalls, firewalls.Length);
                    OctoObject.TimeSinceStep = sinceStep;
                }
            });
        }
    }
}

/*
 * Checks the house generator against structural rules. One test walks every day in the level data
 * in order: it unlocks every difficulty after the first and fills the block dictionary through the
 * scene's non-public fillDictionary. It then generates each house Tries times, and CheckHouse
 * validates every layer. Each day is recorded as won afterwards, so later days are filled with the
 * earlier days won. The other test feeds small hand-built dictionaries to cover empty types, a
 * roof that cannot fit and duplicate placement with no walls. In a layer, every cell stores the
 * coordinates of the anchor cell where its block starts.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    public class GenerationTests
    {
        /// <summary>
        /// Each house is generated this many times, so the rules are checked over many layers
        /// instead of one.
        /// </summary>
        private const int Tries = 60;

        /// <summary>
        /// Every day of the shipped data, with the blocks unlocked by then (all difficulties
        /// unlocked, the days before it won), generated many times.
        /// </summary>
        [Fact]
        public void EveryDayGeneratesCoveredHousesWithRoofsRepeatedWallsAndEachTypeWhereItsRuleAllows()
        {
            Play.Boot();
            GameController game = Play.Controller;
            foreach (difficulty.diffStruct diff in game.difficulty.diffArr.Skip(1))
            {
                // The first difficulty is skipped; the rest are unlocked, as the summary requires.
                game.gameProgress.setUnlockDiff(diff.key);
            }
            // A bare GameSceneController on a new object exists only so that its fillDictionary
            // can be invoked by reflection.
            var scene = new UnityEngine.GameObject("scene").AddComponent<GameSceneController>();
            foreach (levelsBd.lvlStuct day in game.levelsBd.levelStruct)
            {
                // The chosen difficulty is switched to the day's own before its dictionary is
                // filled.
                game.choiceDifficulty = game.difficulty.findByKey(day.lvlKey.difficultyKey);
                var blocks = new Dictionary<string, allItemsAndAnimals.items[]>();
                Play.Call(scene, "fillDictionary", blocks);
                for (int house = 0; house < day.col_row.Length; house++)
                {
                    // Houses past the end of countDublicate reuse its last entry; with entries {1,
                    // 2}, house 3 takes 2.
                    int duplicates = day.countDublicate[System.Math.Min(house, day.countDublicate.Length - 1)];
                    for (int i = 0; i < Tries; i++)
                    {
                        GenerateBuild.elementBlock[,] layer = new GenerateBuild().generate(blocks, day.col_row[house].num1, day.col_row[house].num2, duplicates);
                        CheckHouse(game.allItemAndAnimals, layer, duplicates, day.lvlKey.ToString());
                    }
                }
                // Recording the day as won before the next one is filled gives that next day the
                // unlock state the summary describes.
                game.gameProgress.addLvlToProgress(day.lvlKey, true);
            }
        }

        /// <summary>
        /// Builds a one-high test item with direction "lr"; only key, type and width vary.
        /// </summary>
        private static allItemsAndAnimals.items Item(string key, string type, int width)
        {
            return new allItemsAndAnimals.items { key = key, typeBlock = type, width = width, hight = 1, direction = "lr" };
        }

        [Fact]
        public void EmptyTypesAnUnfittingRoofAndAHouseWithoutWallsDoNotStopGeneration()
        {
            Play.Boot();
            allItemsAndAnimals.items wall = Item("wall1", "wall", 1);
            var emptyArchAndStairs = new Dictionary<string, allItemsAndAnimals.items[]>
            {
                { "arch", new allItemsAndAnimals.items[0] }, { "stairs", new allItemsAndAnimals.items[0] },
                { "wall", new[] { wall } }, { "roof", new[] { Item("roof1", "roof", 1) } },
            };
            // With arch and stairs empty and only one wall and a 1-wide roof, generation still
            // completes and every non-roof cell is that wall.
            GenerateBuild.elementBlock[,] layer = new GenerateBuild().generate(emptyArchAndStairs, 5, 7, 0);
            Assert.All(Cells(layer).Where(b => b.type != "roof"), b => Assert.Equal("wall", b.type));

            // Only 2-wide roof pieces over 3 columns: no width fills the top row, which stays open.
            var wideRoof = new Dictionary<string, allItemsAndAnimals.items[]> { { "wall", new[] { wall } }, { "roof", new[] { Item("roof2", "roof", 2) } } };
            layer = new GenerateBuild().generate(wideRoof, 3, 3, 0);
            // Index 2 is the top row of this three-row layer.
            Assert.All(Enumerable.Range(0, 3), c => Assert.Null(layer[2, c].blockKey));

            // Two doors, each anchored on its own cell, leave no wall to duplicate, and
            // setDublicateAtOneHouse must leave the second door in place.
            var doorsOnly = new GenerateBuild.elementBlock[1, 2];
            doorsOnly[0, 0] = new GenerateBuild.elementBlock("door1", new levelsBd.pairNum(0, 0), "door", true);
            doorsOnly[0, 1] = new GenerateBuild.elementBlock("door1", new levelsBd.pairNum(0, 1), "door", true);
            new GenerateBuild().setDublicateAtOneHouse(ref doorsOnly, wideRoof, 1);
            Assert.Equal("door1", doorsOnly[0, 1].blockKey);
        }

        /// <summary>
        /// Empty cells may appear only in the top row. The footprint and type rules run only at
        /// each block's anchor, so a wide block is checked once.
        /// </summary>
        private static void CheckHouse(allItemsAndAnimals catalogue, GenerateBuild.elementBlock[,] layer, int duplicates, string day)
        {
            int rows = layer.GetLength(0), cols = layer.GetLength(1), top = rows - 1;
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    GenerateBuild.elementBlock cell = layer[r, c];
                    if (cell.blockKey == null)
                    {
                        Assert.True(r == top, day + ": empty cell below the roof");
                        continue;
                    }
                    // Each cell points at an anchor of the same key whose item covers it.
                    levelsBd.pairNum anchor = cell.CellIndexNum;
                    allItemsAndAnimals.items item = catalogue.getItemByKey(cell.blockKey);
                    Assert.Equal(cell.blockKey, layer[anchor.num1, anchor.num2].blockKey);
                    // The offset from the anchor must fit the item's size: a 3-wide item anchored
                    // at column 2 may cover columns 2 to 4 only.
                    Assert.InRange(r - anchor.num1, 0, item.hight - 1);
                    Assert.InRange(c - anchor.num2, 0, item.width - 1);
                    if (anchor.num1 != r || anchor.num2 != c)
                    {
                        continue;
                    }
                    for (int dr = 0; dr < item.hight; dr++)
                    {
                        for (int dc = 0; dc < item.width; dc++)
                        {
                            // Every footprint cell must point back to this anchor, so two blocks
                            // overlapping a cell fail here.
                            Assert.Equal(anchor, layer[r + dr, c + dc].CellIndexNum);
                        }
                    }
                    // The left neighbour's type, null in the first column, drives the door and
                    // column adjacency rules.
                    string left = c > 0 ? layer[r, c - 1].type : null;
                    switch (item.typeBlock)
                    {
                        case "stairs":
                            // Stairs need row 0 and at least 5 columns, at column 0 or, with 7 or
                            // more columns, at the second-last column; 7 columns allow columns 0
                            // and 5.
                            Assert.True(r == 0 && cols >= 5 && (c == 0 || (c == cols - 2 && cols >= 7)), day + ": stairs at " + r + "," + c);
                            break;
                        case "arch":
                            Assert.True(r == 0 && cols >= 5, day + ": arch at " + r + "," + c);
                            break;
                        case "door":
                            Assert.True(r == 0 && left != "door" && left != "column", day + ": door at " + c + " after " + left);
                            break;
                        case "column":
                            // A column may not follow a door, a column or stairs, while a door may
                            // follow stairs.
                            Assert.True(r == 0 && left != "door" && left != "column" && left != "stairs", day + ": column after " + left);
                            break;
                        case "window":
                            // Windows sit strictly between the ground row and the top row.
                            Assert.True(r > 0 && r < top, day + ": window in row " + r);
                            break;
                        case "roof":
                            Assert.Equal(top, r);
                            break;
                    }
                }
            }
            // The roof fills the top row's first free run, with no gap.
            int start = Enumerable.Range(0, cols).First(c => layer[top, c].type != "stairs");
            // start is the first top-row column not taken by stairs, and end is the next stairs
            // column after it or cols if there is none; stairs at column 0 of 7 give start 1 and
            // end 7.
            int end = Enumerable.Range(start, cols - start).FirstOrDefault(c => layer[top, c].type == "stairs", cols);
            // A free run only one column wide may stay open.
            if (end - start > 1)
            {
                Assert.All(Enumerable.Range(start, end - start), c => Assert.Equal("roof", layer[top, c].type));
            }
            // The most used wall stands as often as the day asks, as far as there are walls.
            var walls = Cells(layer).Where(b => b.type == "wall").GroupBy(b => b.blockKey).Select(g => g.Count()).ToList();
            if (walls.Count > 0)
            {
                Assert.True(walls.Max() >= System.Math.Min(duplicates + 1, walls.Sum()), day + ": wall not repeated");
            }
        }

        private static IEnumerable<GenerateBuild.elementBlock> Cells(GenerateBuild.elementBlock[,] layer)
        {
            // Flattens the two-dimensional array row by row.
            return layer.Cast<GenerateBuild.elementBlock>();
        }
    }
}

/*
 * Checks that unlocked items and animals survive a save and a load, and that listeners see unlocks
 * made after they are added. The first day's items and animals come from the game's catalogue. One
 * store unlocks them before and after listeners are added, then saves. A second, fresh store reads
 * them back.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class UnlockItemsTests
    {
        [Fact]
        public void UnlocksWithAndWithoutListenersAreSavedAndLoadedOnce()
        {
            Play.Boot();
            allItemsAndAnimals catalogue = Play.Controller.allItemAndAnimals;
            allItemsAndAnimals.items[] column = catalogue.getItemsByLvl("ez/day/1");
            allItemsAndAnimals.animals[] animal = catalogue.getAnimalsByLvl("ez/day/1");

            var store = new unlockItems();
            // Unlocking with no listeners registered must work silently, because these first calls
            // add nothing to the told list.
            store.UnlockItems(column);
            store.UnlockAnimals(animal);

            var told = new List<string>();
            store.AddOnUnlockItem(objs => told.Add("items:" + objs.Length));
            store.AddOnUnlockAnimals(objs => told.Add("animals:" + objs.Length));
            store.UnlockItems(column);
            store.UnlockAnimals(animal);
            // Each listener fires once, with the full array length, for the repeated unlock made
            // after registration.
            Assert.Equal(new[] { "items:" + column.Length, "animals:" + animal.Length }, told);
            store.save();

            var loaded = new unlockItems();
            // A new store knows nothing until load is called.
            Assert.False(loaded.isUnlockItem(column[0].key));
            loaded.load();
            Assert.True(loaded.isUnlockItem(column[0].key));
            Assert.True(loaded.isUnlockAnimal(animal[0].key));
            Assert.False(loaded.isUnlockAnimal("nobody"));
            // The items were unlocked twice, yet the loaded count equals one column's length, so
            // repeat unlocks add no duplicates.
            Assert.Equal(column.Length, loaded.blocksKey.Length);
        }
    }
}

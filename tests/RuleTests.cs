/*
 * Tests the game's own data classes directly, with no scripted play session: scaling one craft
 * recipe, looking up recipes by index, reading item data by id, and the rising level tables in
 * NumericDB. Each recipe test puts a new RecipeManager on a new GameObject. The Collection
 * attribute keeps these tests from running in parallel with the other tests in that collection.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace CampCats.Tests {
    /// <summary>The rules of the game's own classes that the jobs rest on (recipes, item data, numbers).</summary>
    [Collection("engine in this process")]
    public class RuleTests {
        [Fact]
        public void MultiplyByScalesFromTheBaseAndLeavesTheKeptRecipe() {
            RecipeManager recipes = new GameObject("Recipes").AddComponent<RecipeManager>();
            CraftRecipe recipe = recipes.GetCraftingRecipe(2);           // 목재 ← 통나무 x2, with the axe
            float time = recipe.requireTime;
            int energy = recipe.costEnergy;
            // The second call sets the factor to 2 rather than multiplying by 3 and then by 2. An
            // output count of 1 becomes 2, and a material count of 2 becomes 4, where compounding
            // would give 6 and 12.
            recipe.MultiplyBy(3);
            recipe.MultiplyBy(2);
            Assert.Equal(2, recipe.output.Count);
            Assert.Equal(time * 2, recipe.requireTime);
            Assert.Equal(energy * 2, recipe.costEnergy);
            Assert.Equal(4, recipe.requireMaterials.containItems[0].Count);
            // The tool requirement is not scaled, so one axe is still enough at any factor.
            Assert.Equal(1, recipe.requireTool.Count);

            // A new lookup still returns the base counts, so scaling the recipe fetched above did
            // not change what later lookups of index 2 return.
            CraftRecipe kept = recipes.GetCraftingRecipe(2);
            Assert.Equal(1, kept.output.Count);
            Assert.Equal(2, kept.requireMaterials.containItems[0].Count);
        }

        [Fact]
        public void RecipeTabsHoldWhatThePanelsIndex() {
            RecipeManager recipes = new GameObject("Recipes").AddComponent<RecipeManager>();
            // Building recipe indexes 0 to 9 must give the lodgings in exactly this order, because
            // the panels index them by position.
            PlacableObjectID[] lodgings = Enumerable.Range(0, 10).Select(i => recipes.GetBuildingRecipe(i).outputId).ToArray();
            Assert.Equal(new[] { PlacableObjectID.TentSN, PlacableObjectID.TentBN, PlacableObjectID.OakHouse, PlacableObjectID.TentSY,
                PlacableObjectID.TentSR, PlacableObjectID.TentSB, PlacableObjectID.TentBY, PlacableObjectID.TentBR,
                PlacableObjectID.TentBB, PlacableObjectID.CampCar }, lodgings);
            Assert.Equal(PlacableObjectID.Farm, recipes.GetBuildingRecipe(105).outputId);
            Assert.Equal("군고구마", recipes.GetCookingRecipe(1).outputName);
            Assert.Equal(51, recipes.GetCookingRecipe(1).requireMaterials.containItems[0].ID);
            Assert.True(recipes.GetCookingRecipe(1).isCooking);
            Assert.False(recipes.GetCraftingRecipe(100).isCooking);
        }

        [Fact]
        public void ItemsTakeTheirNameAndCategoryFromTheList() {
            Assert.Equal("도끼", new Item(ItemCode.Axe, 1).Name);
            Assert.Equal(ItemType.Tool, new Item(14, 1).TypeOfItem);
            Assert.Equal(ItemType.Seed, new Item(41, 1).TypeOfItem);
            Assert.Equal(ItemType.FoodMat, new Item(51, 1).TypeOfItem);
            Assert.Equal(ItemType.Material, new Item(ItemCode.Stone, 1).TypeOfItem);
            Item cake = new Item(97, 1);
            Assert.Equal(ItemType.Food, cake.TypeOfItem);
            Assert.True(cake.ItemPower > 0);
            // Assert.InRange includes both ends, so any power type from 2 to 6 passes.
            Assert.InRange(cake.ItemPowerType, 2, 6);
        }

        [Fact]
        public void NumbersRiseWithLevel() {
            Assert.Equal(20, NumericDB.needReputation.Length);
            Assert.Equal(0, NumericDB.needReputation[0]);
            // Zip pairs each entry with the next one, giving (0,a), (a,b) and so on. All pairs
            // being true means the table rises strictly, with no repeated value.
            Assert.True(NumericDB.needReputation.Zip(NumericDB.needReputation.Skip(1), (a, b) => a < b).All(x => x));
            Assert.True(NumericDB.RequireCampExp(2) > NumericDB.RequireCampExp(1));
            Assert.True(NumericDB.GetCost_TentBig(10) > NumericDB.GetCost_TentBig(1));
        }
    }
}

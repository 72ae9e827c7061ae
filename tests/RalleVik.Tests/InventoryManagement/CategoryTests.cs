/*
 * Categories and category groups are saved, looked up, listed and assigned through
 * InventoryManagementService, and the two validators are checked against both new and saved
 * entities. Each test adds a fresh store with uniquely named categories, so runs do not collide
 * with rows left in the shared database.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalleVik.InventoryManagement;
using Xunit;

namespace RalleVik.Tests.InventoryManagement
{
    public class CategoryTests
    {
        [Fact]
        public async Task CategoriesAndGroupsAreSavedFoundListedAndAssigned()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var service = bootstrapper.InventoryManagementService;
            var storeName = TestBootstrap.UniqueName("Store");
            var storeId = await bootstrapper.AddStoreAsync(storeName);
            var first = await bootstrapper.AddCategoryAsync(storeId);
            var second = await bootstrapper.AddCategoryAsync(storeId);
            // Saving assigns the ids, and later saves get larger ones.
            Assert.True(first.Id > 0 && second.Id > first.Id);

            first.CategoryDescription = "Helmets";
            await service.SaveCategoryAsync(first);
            // The lookup by name also returns the store's name and id, and the "Active" status
            // that AddCategoryAsync sets by default.
            var found = await service.GetCategoryByCateogryNameAsync(first.CategoryName);
            Assert.Equal((first.Id, "Helmets", storeName, storeId, "Active"),
                (found.Id, found.CategoryDescription, found.StoreName, found.StoreId, found.CategoryStatus));

            var group = service.GetNewCategoryGroup();
            group.GroupName = TestBootstrap.UniqueName("Group");
            group.GroupDescription = "Gear";
            group.GroupStatus = "Active";
            group.AddedBy = "tester";
            // The first save inserts the group and sets its Id; the second save on the same object
            // must update that row, as the matching Id found later shows.
            await service.SaveCategoryGroupAsync(group);
            Assert.True(group.Id > 0);
            group.GroupDescription = "Riding gear";
            await service.SaveCategoryGroupAsync(group);
            var foundGroup = await service.GetCategoryGroupByGroupNameAsync(group.GroupName);
            // NameWithDescription joins the name and the description with " - ", for example
            // "Group1 - Riding gear".
            Assert.Equal((group.Id, group.GroupName + " - Riding gear", "Active"), (foundGroup.Id, foundGroup.NameWithDescription, foundGroup.GroupStatus));
            Assert.Contains(await service.GetCategoryGroupsAsync(), g => g.Id == group.Id);

            await service.SaveCategoryGroupAssignmentsAsync(group.Id, new List<Category> { first, second });
            // The second call lists only `second`, so assignments replace the group's earlier set
            // rather than adding to it.
            await service.SaveCategoryGroupAssignmentsAsync(group.Id, new List<Category> { second });
            Assert.Equal(new[] { second.Id }, (await service.GetCategoriesForGroupAsync(storeId, group.Id)).Select(c => c.Id));
            // Removing a category from the group does not remove it from its store.
            Assert.Equal(new[] { first.Id, second.Id }, (await service.GetCategoriesForStoreAsync(storeId)).Select(c => c.Id).OrderBy(id => id));
            var all = await service.GetAllCategoriesAsync();
            // The unassigned category reads back with GroupId 0.
            Assert.Equal((0, group.Id), (all.Single(c => c.Id == first.Id).GroupId, all.Single(c => c.Id == second.Id).GroupId));
        }

        [Fact]
        public async Task ValidatorsRejectEmptyFieldsAndANameInUseForANewOne()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var service = bootstrapper.InventoryManagementService;
            var storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));

            var categoryValidator = bootstrapper.CategoryValidator;
            // A new category fails on both empty fields, and the messages come in this order.
            Assert.Equal(new[] { "Category Name cannot be empty", "Category Description cannot be empty" },
                categoryValidator.Validate(service.GetNewCategory()).ErrorMessages);
            var category = await bootstrapper.AddCategoryAsync(storeId);
            // The async check reports the name of the saved category as in use for the clone.
            Assert.Equal(new[] { "The cateogry name is already in use. Please try a different one" },
                (await categoryValidator.ValidateAsync(category.Clone())).ErrorMessages);
            // The synchronous Validate does not look up names, so the saved category itself
            // passes.
            Assert.True(categoryValidator.Validate(category).IsValid);
            var renamed = category.Clone();
            renamed.CategoryName = TestBootstrap.UniqueName("Category");
            // With a fresh unique name, the clone passes the async check.
            Assert.True((await categoryValidator.ValidateAsync(renamed)).IsValid);

            var groupValidator = bootstrapper.CategoryGroupValidator;
            var group = service.GetNewCategoryGroup();
            // A name made only of white space counts as empty.
            group.GroupName = " ";
            Assert.Equal(new[] { "Group Name cannot be empty", "Group Description cannot be empty" }, groupValidator.Validate(group).ErrorMessages);
            group.GroupName = TestBootstrap.UniqueName("Group");
            group.GroupDescription = "Gear";
            Assert.True((await groupValidator.ValidateAsync(group)).IsValid);
            await service.SaveCategoryGroupAsync(group);
            // As with categories, a clone of the saved group fails the async name check while the
            // group itself passes Validate.
            Assert.Equal(new[] { "The group name is already in use. Please try a different one" },
                (await groupValidator.ValidateAsync(group.Clone())).ErrorMessages);
            Assert.True(groupValidator.Validate(group).IsValid);
        }
    }
}

/*
 * Opens a per-language SQLite product database from local storage and serves the app's read-only
 * queries against it. If the preferred language copy fails, it falls back to English and then to a
 * default copy. The static constructor sets up the native provider and opens the connection once,
 * and RefreshConnection repeats that setup on demand. After each successful open, six search lists
 * are loaded into static properties and stripped of ® and ™, and then the compare list is updated.
 * Every instance query goes through the single static connection via SharedInstance, and
 * sqlite-net maps each SQL column alias onto the model property of the same name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using PCLStorage;
using PrideRia.Core.Models;
using PrideRia.Core.Helpers;

namespace PrideRia.Core.Controllers
{
    public class SqliteController
    {
        /// <summary>
        /// Holds no state of its own, because all queries use the static connection. It exists so
        /// callers can reach the instance query methods, which LoadSearchCache also calls.
        /// </summary>
        public static SqliteController SharedInstance { get; } = new SqliteController();

        /// <summary>
        /// These six search caches are null until a connection opens and LoadSearchCache succeeds.
        /// Each refresh replaces every list with a new one rather than updating it in place.
        /// </summary>
        public static List<SearchDataResultCodeName> CodeNames { get; set; }
        public static List<SearchDataResultProduct> Products { get; set; }
        public static List<SearchDataResultProduct> OrderCodes { get; set; }
        public static List<SearchDataResultProduct> SpecCodes { get; set; }
        public static List<SearchDataResultGraphicsSocket> Graphics { get; set; }
        public static List<SearchDataResultGraphicsSocket> Sockets { get; set; }

        /// <summary>
        /// Stays null when no database copy could be opened, and the query methods dereference it
        /// directly.
        /// </summary>
        static SQLiteConnection _connection;

        /// <summary>
        /// Runs once, before the first use of any static member. If provider initialization throws,
        /// it returns without opening a connection, so _connection and every cache stay null.
        /// </summary>
        static SqliteController()
        {
            try
            {
                // Registers the native SQLite provider, which has to happen before any
                // SQLiteConnection is created.
                SQLitePCL.Batteries_V2.Init();
            }
            catch (Exception ex)
            {
                HelperMethods.ReportSilentError("SqliteController:Failed to initialize SQLite", ex);
                return;
            }
            // Passes the class name as the label, so setup errors are reported with the prefix
            // "SqliteController:".
            SetUpConnection($"{nameof(SqliteController)}");
        }

        /// <summary>
        /// Reopens the database and reloads the caches using the same steps as startup, with errors
        /// labelled "RefreshConnection".
        /// </summary>
        public static void RefreshConnection()
        {
            SetUpConnection("RefreshConnection");
        }

        private static void SetUpConnection(string methodName)
        {
            // The new connection is opened before the old one is closed, and the old one is closed
            // either way. A failed reopen therefore leaves _connection null while the earlier
            // cache lists remain.
            var previous = _connection;
            _connection = GetSqLiteConnection();
            previous?.Close();
            if (_connection == null)
            {
                // Returning here skips both cache reload and the compare-list update, so the
                // static lists keep whatever they held before.
                HelperMethods.ReportSilentError($"{methodName}:Failed to load database", null);
                return;
            }

            // Each follow-up step is wrapped on its own, so a failed cache load still lets the
            // compare list update run.
            try
            {
                LoadSearchCache();
            }
            catch (Exception ex)
            {
                HelperMethods.ReportSilentError($"{methodName}:Failed to load search cache", ex);
            }

            try
            {
                SettingsController.UpdateCompareList();
            }
            catch (Exception ex)
            {
                HelperMethods.ReportSilentError($"{methodName}:Failed to update compare list", ex);
            }
        }

        /// <summary>
        /// Tries the language folder first, then "en" unless the language already was "en", then
        /// "default", and returns null if all of them fail. For example, "de" failing leads to "en"
        /// and then "default", while "en" failing goes straight to "default". If the language
        /// lookup itself throws, lang stays null, and since null is not "en", English is tried
        /// next.
        /// </summary>
        private static SQLiteConnection GetSqLiteConnection()
        {
            string lang = null;
            IFolder folder = null; // local storage folder
            try
            {
                //get system path
                folder = FileSystem.Current.LocalStorage;

                //get language setting
                lang = SettingsController.GetSupportedLanguageCode();

                return TrySqliteConnection(folder.Path, lang);
            }
            catch (Exception ex)
            {
                HelperMethods.ReportSilentError("GetSqLiteConnection:Failed", ex);
                // A null folder means the exception came from reading local storage, so there is
                // no path to retry with.
                if (folder == null)
                {
                    HelperMethods.ReportSilentError("GetSqLiteConnection:No local storage folder", null);
                    return null;
                }
                if (lang != "en") // don't try again if they got English
                {
                    try
                    {
                        return TrySqliteConnection(folder.Path, "en");
                    }
                    catch (Exception ex2)
                    {
                        HelperMethods.ReportSilentError("GetSqLiteConnection:English fallback failed", ex2);
                    }
                }
                try
                {
                    return TrySqliteConnection(folder.Path, "default");
                }
                catch (Exception ex2)
                {
                    HelperMethods.ReportSilentError("GetSqLiteConnection:Default fallback failed", ex2);
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds the path &lt;systemPath&gt;/ArkDatabase/&lt;localSubdirectoryName&gt;/ark.sqlite,
        /// and true asks sqlite-net to store DateTime values as ticks. A successful open alone does
        /// not prove the file holds the expected tables, so a test query runs before the connection
        /// is returned.
        /// </summary>
        private static SQLiteConnection TrySqliteConnection(string systemPath, string localSubdirectoryName)
        {
            SQLiteConnection c = new SQLiteConnection(PortablePath.Combine(systemPath, "ArkDatabase", localSubdirectoryName, "ark.sqlite"), true);
            try
            {
                TestConnection(c);
            }
            catch
            {
                // Closes the rejected connection before rethrowing, so the caller's next fallback
                // does not leave this handle open.
                c.Close();
                throw;
            }
            return c;
        }

        /// <summary>
        /// An absent Category row with id 1 only yields an empty result; the query fails only when
        /// the table or its columns are missing.
        /// </summary>
        private static void TestConnection(SQLiteConnection connection)
        {
            // this will throw a SqliteException if there's a problem, but it won't return data
            connection.Query<TopLevelCategory>("select pkCategoryID as CategoryId, fkLongNameID as LongNameId, \"\" AS Name, TopLevelCategory AS TopLevelCategoryName from Category where pkCategoryID = 1");
        }

        /// <summary>
        /// All six lists are queried before any text is cleaned. If one query throws, the lists
        /// already assigned keep their new values and the later ones keep their old values.
        /// Cleaning deletes ® and ™ without adding spaces, so "Abc® Def™ 5" becomes "Abc Def 5".
        /// </summary>
        private static void LoadSearchCache()
        {
            SqliteController.CodeNames = SharedInstance.LoadSearchDataCodeName().ToList();
            SqliteController.Products = SharedInstance.LoadSearchDataProduct().ToList();
            SqliteController.OrderCodes = SharedInstance.LoadSearchDataOrderCode().ToList();
            SqliteController.SpecCodes = SharedInstance.LoadSearchDataSpecCode().ToList();
            SqliteController.Graphics = SharedInstance.LoadSearchDataGraphics().ToList();
            SqliteController.Sockets = SharedInstance.LoadSearchDataSockets().ToList();
            // Code names have no separate search field, so the displayed Name itself is cleaned.
            foreach (SearchDataResultCodeName cn in SqliteController.CodeNames)
            {
                if (cn.Name != null)
                {
                    cn.Name = cn.Name.Replace("®", "").Replace("™", "");
                }
            }
            // Only SearchableText is cleaned. Name comes from the same resource value but keeps
            // its marks for display.
            foreach (SearchDataResultProduct product in SqliteController.Products)
            {
                if (product.SearchableText != null)
                {
                    product.SearchableText = product.SearchableText.Replace("®", "").Replace("™", "");
                }
            }
            foreach (SearchDataResultProduct orderCode in SqliteController.OrderCodes)
            {
                if (orderCode.SearchableText != null)
                {
                    orderCode.SearchableText = orderCode.SearchableText.Replace("®", "").Replace("™", "");
                }
            }
            foreach (SearchDataResultProduct specCode in SqliteController.SpecCodes)
            {
                if (specCode.SearchableText != null)
                {
                    specCode.SearchableText = specCode.SearchableText.Replace("®", "").Replace("™", "");
                }
            }
            // Graphics and Sockets come from identical queries, and each list cleans only its own
            // search field.
            foreach (SearchDataResultGraphicsSocket graphics in SqliteController.Graphics)
            {
                if (graphics.GraphicsSearchText != null)
                {
                    graphics.GraphicsSearchText = graphics.GraphicsSearchText.Replace("®", "").Replace("™", "");
                }
            }
            foreach (SearchDataResultGraphicsSocket socket in SqliteController.Sockets)
            {
                if (socket.SocketSearchText != null)
                {
                    socket.SocketSearchText = socket.SocketSearchText.Replace("®", "").Replace("™", "");
                }
            }
        }

        /// <summary>
        /// Returns the categories that have no parent, named by their short-name resource and
        /// sorted by the [Order] column.
        /// </summary>
        public IEnumerable<TopLevelCategory> GetTopLevelCategories()
        {
            return _connection.Query<TopLevelCategory>("select pkCategoryID as CategoryId, fkLongNameID as LongNameId, [Resource].Value AS Name, TopLevelCategory AS TopLevelCategoryName from Category join [Resource] on fkShortNameID = fkResourceID where fkParentID is null order by [Order]");
        }

        /// <summary>
        /// Only children of top-level categories whose Type is null are returned, and Value carries
        /// the parent's long name. The product columns stay null when no product shares the
        /// category's ARKID, and rows are grouped by parent and then sorted by [Order].
        /// </summary>
        public IEnumerable<Category> GetSecondLevelCategories()
        {
            //go two levels deep to include specs filters
            return _connection.Query<Category>(
             @"select c.pkCategoryID as CategoryId, c.fkLongNameID as LongNameId, c.ProductCount, c.ARKID as ArkId, c.[Type], c.Filter, r1.Value AS Name, r2.Value, c.TopLevelCategory, c.fkParentID as ParentId, c.fkProductID as ProductId, r3.Value as ProductName from Category c join [Resource] r1 on c.fkShortNameID = r1.fkResourceID join [Category] p on c.fkParentID = p.pkCategoryID join [Resource] r2 on r2.fkResourceID = p.fkLongNameID left join Product on Product.ARKID = c.ARKID left join [Resource] r3 on r3.fkResourceID = fkProductNameID where c.fkParentID in (select pkCategoryID from Category where fkParentID is null) AND c.[Type] is null order by c.fkParentID, c.[Order]"
            );
        }

        /// <summary>
        /// Name and SearchableText both hold the product-name resource, and the newest launches
        /// come first.
        /// </summary>
        public IEnumerable<SearchDataResultProduct> LoadSearchDataProduct()
        {
            return _connection.Query<SearchDataResultProduct>(
             @"SELECT pkProductID as ProductId, ARKID as ArkId, Value AS Name, HasBadge, ProcessorBrandId, Value AS SearchableText FROM Product JOIN [Resource] ON fkProductNameID = fkResourceID ORDER BY LaunchDate DESC, Name DESC"
            );
        }

        /// <summary>
        /// The category columns are null when no category has an ARKID equal to the product's
        /// CodeNameID. DISTINCT collapses products that share the same code name row.
        /// </summary>
        public IEnumerable<SearchDataResultCodeName> LoadSearchDataCodeName()
        {
            return _connection.Query<SearchDataResultCodeName>(
                @"SELECT DISTINCT Value AS Name, CodeNameID, c1.pkCategoryID AS CodeNameCategoryID, c1.fkParentID as ParentId, c2.fkLongNameID as LongNameId FROM Product LEFT JOIN Category c1 ON CodeNameID = c1.ARKID LEFT JOIN Category c2 ON c1.fkParentID = c2.pkCategoryID JOIN [Resource] ON fkCodeNameID = fkResourceID ORDER BY Name"
            );
        }

        /// <summary>
        /// DISTINCT covers the whole row including the code text, so a product with three ordering
        /// codes yields three entries. Rows without an ordering code are excluded.
        /// </summary>
        public IEnumerable<SearchDataResultProduct> LoadSearchDataOrderCode()
        {
            return _connection.Query<SearchDataResultProduct>(
             @"SELECT DISTINCT pkProductID as ProductID, ARKID as ArkId, r1.Value AS Name, HasBadge, ProcessorBrandId, r2.Value AS SearchableText FROM ProductOrderSpec JOIN Product ON fkProductID = pkProductID JOIN [Resource] r1 ON fkProductNameID = r1.fkResourceID JOIN [Resource] r2 ON fkOrderingCodeResourceID = r2.fkResourceID WHERE fkOrderingCodeResourceID IS NOT NULL ORDER BY LaunchDate DESC, Name DESC"
            );
        }

        /// <summary>
        /// Works the same way as the ordering-code query, but its SearchableText holds the spec
        /// code.
        /// </summary>
        public IEnumerable<SearchDataResultProduct> LoadSearchDataSpecCode()
        {
            return _connection.Query<SearchDataResultProduct>(
             @"SELECT DISTINCT pkProductID as ProductID, ARKID as ArkId, r1.Value AS Name, HasBadge, ProcessorBrandId, r2.Value AS SearchableText FROM ProductOrderSpec JOIN Product ON fkProductID = pkProductID JOIN [Resource] r1 ON fkProductNameID = r1.fkResourceID JOIN [Resource] r2 ON fkSpecCodeResourceID = r2.fkResourceID WHERE fkSpecCodeResourceID IS NOT NULL ORDER BY LaunchDate DESC, Name DESC"
            );
        }

        /// <summary>
        /// Has the same SQL as LoadSearchDataSockets, and LoadSearchCache decides which text field
        /// each list uses.
        /// </summary>
        public IEnumerable<SearchDataResultGraphicsSocket> LoadSearchDataGraphics()
        {
            return _connection.Query<SearchDataResultGraphicsSocket>(
             @"SELECT pkProductID as ProductID, ARKID as ArkId, r1.Value AS Name, HasBadge, ProcessorBrandId, GraphicsSearchText, SocketSearchText FROM SearchCache JOIN Product ON fkProductID = pkProductID JOIN [Resource] r1 ON fkProductNameID = r1.fkResourceID ORDER BY LaunchDate DESC, Name DESC"
            );
        }

        public IEnumerable<SearchDataResultGraphicsSocket> LoadSearchDataSockets()
        {
            return _connection.Query<SearchDataResultGraphicsSocket>(
             @"SELECT pkProductID as ProductId, ARKID as ArkId, r1.Value AS Name, HasBadge, ProcessorBrandId, GraphicsSearchText, SocketSearchText FROM SearchCache JOIN Product ON fkProductID = pkProductID JOIN [Resource] r1 ON fkProductNameID = r1.fkResourceID ORDER BY LaunchDate DESC, Name DESC"
            );
        }

        /// <summary>
        /// Every returned row's Value is the text of resource longNameid. If no resource has that
        /// id, the inner join returns no rows at all.
        /// </summary>
        public IEnumerable<Category> GetCategories(string id, string longNameid)
        {
            //longNameid added as a hack to address categories having more than one parentID
            return _connection.Query<Category>(
                @"select pkCategoryID as CategoryId, fkLongNameID as LongNameId, ProductCount, Category.ARKID as ArkId, [Type], Filter, r1.Value AS Name, r2.Value, TopLevelCategory, fkParentID as ParentId, fkProductID as ProductId, r3.Value as ProductName from Category join [Resource] r1 on fkShortNameID = r1.fkResourceID join [Resource] r2 on r2.fkResourceID = ? left join Product on Product.ARKID = Category.ARKID left join [Resource] r3 on r3.fkResourceID = fkProductNameID where fkParentID = ? order by [Order]",
                new object[] { longNameid, id });
        }

        /// <summary>
        /// Value is fixed to an empty string. Several rows can come back when more than one
        /// category shares the ARKID.
        /// </summary>
        public IEnumerable<Category> GetCategoryByArkId(string arkId)
        {
            return _connection.Query<Category>(
                @"select pkCategoryID as CategoryId, fkLongNameID as LongNameId, ProductCount, Category.ARKID as ArkId, [Type], Filter, r1.Value AS Name, '' AS Value, TopLevelCategory, fkParentID as ParentId, fkProductID as ProductId, r3.Value as ProductName from Category join [Resource] r1 on fkShortNameID = r1.fkResourceID left join Product on Product.ARKID = Category.ARKID left join [Resource] r3 on r3.fkResourceID = fkProductNameID where Category.ARKID = ? order by [Order]",
                new object[] { arkId });
        }

        /// <summary>
        /// Type "2" ignores id and matches arkid against CodeNameID, naming the category from the
        /// code-name resource. For "0" and "1", the joined category must have this Type and the id
        /// pkCategoryID. A non-null Filter on that category limits results to products with the
        /// same MarketSegment, and products with OffRoadmap set are always excluded.
        /// </summary>
        public IEnumerable<Product> GetProducts(string id, string type, int arkid)
        {
            //type 0 = Family, 1 = series
            switch (type)
            {
                // Family results sort by Series descending, then drive capacity ascending, then
                // name descending.
                case "0":
                    return _connection.Query<Product>(
                        @"select pkProductID as ProductId, r1.Value as Name, r2.Value as FilterName, r3.Value as CategoryName, Product.ARKID as ArkId, MarketSegment as MarketSegment from Product join [Resource] r1 on fkProductNameID = r1.fkResourceID join [Category] on FamilyId = [Category].ARKID AND [Type] = ? left join [Resource] r2 on FilterResourceID = r2.fkResourceID join [Resource] r3 on fkLongNameID = r3.fkResourceID where pkCategoryID = ? and ((Filter is not null AND MarketSegment = Filter) or Filter is null) and OffRoadmap = 0 order by Series desc, DriveCapacityGB asc, Name desc",
                        new object[] { type, id });
                case "1":
                    return _connection.Query<Product>(
                        @"select pkProductID as ProductId, r1.Value as Name, r2.Value as FilterName, r3.Value as CategoryName, Product.ARKID as ArkId, MarketSegment as MarketSegment from Product join [Resource] r1 on fkProductNameID = r1.fkResourceID join [Category] on SeriesId = [Category].ARKID AND [Type] = ? left join [Resource] r2 on FilterResourceID = r2.fkResourceID join [Resource] r3 on fkLongNameID = r3.fkResourceID where pkCategoryID = ?  and ((Filter is not null AND MarketSegment = Filter) or Filter is null) and OffRoadmap = 0 order by Name desc",
                        new object[] { type, id });
                case "2":
                    return _connection.Query<Product>(
                        @"select pkProductID as ProductId, r1.Value as Name, NULL as FilterName, r3.Value as CategoryName, Product.ARKID as ArkId, MarketSegment as MarketSegment from Product join [Resource] r1 on fkProductNameID = r1.fkResourceID join [Resource] r3 on fkCodeNameID = r3.fkResourceID where CodeNameID = ? and OffRoadmap = 0 order by Name desc",
                        new object[] { arkid });
                // Any other type string returns null rather than an empty sequence.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns one row per specification of the product, with the product's flags repeated on
        /// each row. A specification missing its value, name or section resource is dropped by the
        /// inner joins, while a missing tooltip only leaves ToolTip null.
        /// </summary>
        public IEnumerable<Spec> GetSpecs(string id)
        {
            return _connection.Query<Spec>(
                @"SELECT fkSpecificationID as SpecificationId, [Order], r1.Value AS Section, r2.Value AS Name, r3.Value, r5.Value AS ToolTip, r4.Value AS ProductName, HasCompatibleProducts, HasCompatibleChipsets, HasCompatibleProcessors, HasChipsetComponents, HasPCNMDDS as HasPcnMdds, HasOrderSpec, HasBadge, ARKID as ArkId, ProcessorBrandId, pkProductID as ProductId FROM Product JOIN Resource AS r4 ON Product.fkProductNameID = r4.fkResourceID JOIN ProductSpecificationLink ON Product.pkProductID = fkProductID JOIN Specification ON fkSpecificationID = pkSpecificationID JOIN Resource AS r3 ON Specification.fkValueID = r3.fkResourceID JOIN Resource AS r2 ON Specification.fkNameID = r2.fkResourceID JOIN Resource AS r1 ON Specification.fkSectionID = r1.fkResourceID LEFT JOIN Resource AS r5 ON Specification.fkToolTipID = r5.fkResourceID WHERE pkProductID = ? ORDER BY [Order]",
                 new object[] { id });
        }

        /// <summary>
        /// The name, Vtx and Rcp resources are inner joins, so order specs lacking any of them are
        /// omitted. The other resource columns may be null.
        /// </summary>
        public IEnumerable<OrderSpec> GetOrderSpecs(string id)
        {
            return _connection.Query<OrderSpec>("select pkProductOrderSpecID AS OrderSpecID, Retired, Name.Value as Name, Socket.Value as Socket, Step.Value as Step, StepTdp.Value as StepTdp, OrderingCode.Value as OrderingCode, SpecCode.Value as SpecCode, Vtx.Value as Vtx, Eccn.Value as Eccn, Ccats.Value as Ccats, UsHts.Value as UsHts, Rcp.Value as Rcp, ProductName.Value As ProductName, HasCompatibleProducts, HasCompatibleChipsets, HasCompatibleProcessors, HasChipsetComponents, HasPCNMDDS as HasPcnMdds, HasOrderSpec, HasBadge, ARKID as ArkId, ProcessorBrandId, pkProductID as ProductId from ProductOrderSpec join [Resource] Name on fkNameID = Name.fkResourceID left join [Resource] Socket on fkSocketResourceID = Socket.fkResourceID left join [Resource] Step on fkStepResourceID = Step.fkResourceID left join [Resource] StepTdp on fkStepTdpResourceID = StepTdp.fkResourceID left join [Resource] OrderingCode on fkOrderingCodeResourceID = OrderingCode.fkResourceID left join [Resource] SpecCode on fkSpecCodeResourceID = SpecCode.fkResourceID join [Resource] Vtx on fkVtxResourceID = Vtx.fkResourceID left join [Resource] Eccn on fkEccnResourceID = Eccn.fkResourceID left join [Resource] Ccats on fkCcatsResourceID = Ccats.fkResourceID left join [Resource] UsHts on fkUsHtsResourceID = UsHts.fkResourceID join [Resource] Rcp on fkRcpResourceID = Rcp.fkResourceID JOIN [Product] ON fkProductID = pkProductID JOIN [Resource] ProductName ON fkProductNameID = ProductName.fkResourceID where fkProductID = ? order by [Order]",
                new object[] { id });
        }

        /// <summary>
        /// TopLevelCategory is taken from the compatible product's family category, or else its
        /// series category. It is null when the linked id is not in the Product table.
        /// </summary>
        public IEnumerable<CompatibleProduct> GetCompatibleProducts(string id, string type)
        {
            return _connection.Query<CompatibleProduct>(
                "SELECT"
                + " fkCompatibleProductID AS CompatibleProductId,"
                + " CompatibleProductName.Value AS CompatibleProductName,"
                + " SectionName.Value AS SectionName,"
                + " ProductName.Value As ProductName,"
                + " Product.HasCompatibleProducts,"
                + " Product.HasCompatibleChipsets,"
                + " Product.HasCompatibleProcessors,"
                + " Product.HasChipsetComponents,"
                + " Product.HasPCNMDDS as HasPcnMdds,"
                + " Product.HasOrderSpec,"
                + " Product.HasBadge,"
                + " Product.ARKID as ArkId,"
                + " Product.ProcessorBrandId,"
                + " Product.pkProductID as ProductId,"
                + " IFNULL(c.TopLevelCategory,c1.TopLevelCategory) as TopLevelCategory"
                + " FROM CompatibleProductLink"
                + " JOIN [Resource] CompatibleProductName ON fkCompatibleProductNameResourceID = CompatibleProductName.fkResourceID"
                + " LEFT JOIN [Resource] SectionName ON fkSectionNameResourceID = SectionName.fkResourceID"
                + " JOIN Product    ON CompatibleProductLink.fkProductID = Product.pkProductID"
                + " JOIN [Resource] ProductName ON Product.fkProductNameID = ProductName.fkResourceID"
                + " LEFT JOIN [Product] CompatibleProduct ON CompatibleProduct.pkProductID = CompatibleProductLink.fkCompatibleProductID"
                + " left join [Category] c on CompatibleProduct.FamilyId = c.ARKID"
                + " left join [Category] c1 on CompatibleProduct.SeriesId = c1.ARKID"
                + " WHERE CompatibleProductLink.fkProductID = ? " // product id
                + " and CompatibleProductLink.[Type] = ? " // type (compatible or incompatible)
                + " ORDER BY CompatibleProductLink.[Order]",
                new object[] { id, type }
            );
        }

        //this is for results on compare screen, since they might not be ARK products
        public IEnumerable<Product> GetProductsById(string ids, Boolean getTopLevelCategory)
        {

            // ids is a comma-separated string, and each entry is queried separately with the
            // single placeholder. For example, "12,34" runs two queries and returns the matches in
            // that order. Unknown ids add nothing, repeated ids add repeated rows, and entries are
            // not trimmed.
            string sql;
            // True fills CategoryName with the family or series top-level category but selects no
            // MarketSegment. False leaves CategoryName null and includes MarketSegment.
            if (getTopLevelCategory)
            {
                sql = "select pkProductID as ProductId, r1.Value as Name, NULL as FilterName, IFNULL(c.TopLevelCategory,c1.TopLevelCategory) as CategoryName, Product.ARKID as ArkId from Product join [Resource] r1 on fkProductNameID = r1.fkResourceID left join [Category] c on FamilyId = c.ARKID left join [Category] c1 on SeriesId = c1.ARKID where pkProductID in (?)";
            }
            else
            {
                sql = "select pkProductID as ProductId, r1.Value as Name, NULL as FilterName, NULL as CategoryName, Product.ARKID as ArkId, MarketSegment as MarketSegment from Product join [Resource] r1 on fkProductNameID = r1.fkResourceID where pkProductID in (?)";
            }

            var idList = ids.Split(',');
            var results = new List<Product>();

            foreach (var id in idList)
            {
                var result = _connection.Query<Product>(sql, new object[] { id });
                if (result.Count > 0)
                {
                    results.AddRange(result);
                }
            }
            return results;
        }

        /// <summary>
        /// Each array needs at least three entries. Entry 0 is matched against the long-name id,
        /// entry 1 is the resource id whose text becomes Value, and entry 2 is the category ARKID.
        /// Matches are appended in list order.
        /// </summary>
        public IEnumerable<Category> GetSeriesByIds(List<string[]> idList)
        {
            var results = new List<Category>();
            foreach (var ids in idList)
            {
                var result = _connection.Query<Category>(
                @"select pkCategoryID as CategoryId, fkLongNameID as LongNameId, ProductCount, Category.ARKID as ArkId, [Type], Filter, r1.Value AS Name, r2.Value, TopLevelCategory, fkParentID as ParentId, fkProductID as ProductId, r3.Value as ProductName from Category join [Resource] r1 on fkShortNameID = r1.fkResourceID join [Resource] r2 on r2.fkResourceID = ? left join Product on Product.ARKID = Category.ARKID left join [Resource] r3 on r3.fkResourceID = fkProductNameID where LongNameId = ? and Category.ARKID = ? ",
                new object[] { ids[1], ids[0], ids[2] });
                if (result.Count > 0)
                {
                    results.AddRange(result);
                }
            }
            return results;
        }

        //this is for results on compare screen, since they might not be ARK products
        //this requires gettin the array of specids for each product into the specs array
        public IEnumerable<CompareSpecifications> GetSpecifications(List<string> ids)
        {
            if (ids == null || ids.Count == 0)
            {
                throw new System.Exception("GetSpecifications: ids list must contain at least one element");
            }
            // Builds one placeholder per id, so three ids give "?, ?, ?".
            string idstr = "?";
            for (int i = 1; i < ids.Count; i++)
            {
                idstr = idstr + ", ?";
            }

            //Alias for the columns. This allows us to work with Swift's Cleaner generics vs. specifying it C#'s CompareSpecifications C# class
            string compareSpecificationsQueryAlias = "SELECT "
                + "fkProductID AS ProductID, "
                + "fkSpecificationID AS SpecificationID, "
                + "r5.Value AS ProductName, "
                + "r6.Value as CodeName, " // this field is not used in the C# codebase (it is used in Swift)
                + "r1.Value AS Section, "
                + "r2.Value AS Name, "
                + "r3.Value AS Value, "
                + "r3.RawValue, "
                + "r3.Unit";

            // Sorting by product id and then [Order] keeps each product's specifications together
            // and in display order.
            string compareSpecificationsQuery = String.Format(@"{0} FROM [Product] JOIN [Resource] AS r5 ON fkProductNameID = r5.fkResourceID JOIN [ProductSpecificationLink] ON pkProductID = fkProductID JOIN Specification ON ProductSpecificationLink.fkSpecificationID = Specification.pkSpecificationID JOIN [Resource] AS r3 ON Specification.fkValueID = r3.fkResourceID JOIN [Resource] AS r2 ON Specification.fkNameID = r2.fkResourceID JOIN [Resource] AS r1 ON Specification.fkSectionID = r1.fkResourceID LEFT JOIN [Resource] AS r6 ON fkCodeNameID = r6.fkResourceID WHERE (pkProductID in ({1})) ORDER BY pkProductID, [Order]", compareSpecificationsQueryAlias, idstr);

            // The ids are bound in the same order as the placeholders, one value each.
            return _connection.Query<CompareSpecifications>(
                compareSpecificationsQuery, ids.Cast<object>().ToArray());
        }
    }
}

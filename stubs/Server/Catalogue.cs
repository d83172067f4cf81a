// Stand-in for the remote servers: the made-up product catalogue (data/catalogue.json) behind the
// OData product database (ark.sqlite, built here with the schema SqliteController's SQL reads) and
// behind the Salesforce product hierarchy, product searches and troubleshooting/environment questions.
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using SQLite;

namespace StandIn;

public class Catalogue
{
    #region Data

    public class Cat
    {
        public int Ark;
        public int? Type, Filter;
        public string Name, LongName, Icon, SearchType, Questions, CodeName, FilterName;
        public List<Cat> Children = new List<Cat>();
        [JsonIgnore] public Cat Parent;
    }

    public class Prod
    {
        public int Ark, Segment;
        public int? Family, Series, CodeName, Brand;
        public string Name, Launch, Socket, Graphics, SeriesText, Questions;
        public bool Badge, OffRoadmap, Discontinued;
        public double? CapacityGb;
        public List<string> PartNumbers = new List<string>();
        public Dictionary<string, Dictionary<string, string>> Specs = new Dictionary<string, Dictionary<string, string>>();
        public List<OrderSpec> OrderSpecs = new List<OrderSpec>();
        public List<Compat> Compatible = new List<Compat>();
    }

    public class OrderSpec
    {
        public string Name, Socket, Step, StepTdp, OrderingCode, SpecCode, Vtx, Eccn, Ccats, UsHts, Rcp;
        public bool Retired;
    }

    public class Compat
    {
        public int Type, Ark;
        public string Name, Section;
    }

    public class SpecialProduct
    {
        public string Epm, Name, Questions;
    }

    public List<Cat> Categories = new List<Cat>();
    public List<Prod> Products = new List<Prod>();
    public Dictionary<string, JsonObject> Questions = new Dictionary<string, JsonObject>();
    public List<SpecialProduct> Special = new List<SpecialProduct>();

    /// <summary>Hash of the catalogue file: the product database checksum derives from it.</summary>
    [JsonIgnore] public string Hash;

    #endregion

    #region Loading

    private static readonly object _cacheLock = new object();
    private static readonly Dictionary<string, Catalogue> _loaded = new Dictionary<string, Catalogue>();
    private byte[] _ark;

    /// <summary>Reads the catalogue file; the parsed catalogue is reused while the file's content stays the same.</summary>
    public static Catalogue Load(string dataDir)
    {
        var bytes = File.ReadAllBytes(Path.Combine(dataDir, "catalogue.json"));
        var hash = Convert.ToHexString(SHA256.HashData(bytes)).ToLowerInvariant();
        lock (_cacheLock)
        {
            if (_loaded.TryGetValue(hash, out var known))
            {
                return known;
            }
            var catalogue = Store.FromJson<Catalogue>(bytes);
            catalogue.Hash = hash;
            foreach (var top in catalogue.Categories)
            {
                Link(top, null);
            }
            _loaded[hash] = catalogue;
            return catalogue;
        }
    }

    private static void Link(Cat cat, Cat parent)
    {
        cat.Parent = parent;
        if (parent?.Parent != null && cat.Filter == null)
        {
            cat.Filter = parent.Filter;
            cat.FilterName = parent.FilterName;
        }
        foreach (var child in cat.Children)
        {
            Link(child, cat);
        }
    }

    #endregion

    #region Look-ups

    public IEnumerable<Cat> AllCategories() => Categories.SelectMany(Flatten);

    private static IEnumerable<Cat> Flatten(Cat cat) => new[] { cat }.Concat(cat.Children.SelectMany(Flatten));

    public Cat Category(int? ark) => ark == null ? null : AllCategories().FirstOrDefault(c => c.Ark == ark);

    public Prod Product(int? ark) => Products.FirstOrDefault(p => p.Ark == ark);

    /// <summary>The list category a product sits in: its family, else its series, else its code name.</summary>
    public Cat Home(Prod p) => Category(p.Family) ?? Category(p.Series) ?? Category(p.CodeName);

    public static Cat Top(Cat cat)
    {
        while (cat?.Parent != null)
        {
            cat = cat.Parent;
        }
        return cat;
    }

    public string SearchType(Prod p) => Top(Home(p))?.SearchType ?? "Other";

    /// <summary>The question set of a product, category or special product, inherited from the nearest category that names one.</summary>
    public JsonObject QuestionSet(string epm)
    {
        string name = Special.FirstOrDefault(s => s.Epm == epm)?.Questions;
        if (name == null && int.TryParse(epm, out var ark))
        {
            var p = Product(ark);
            name = p?.Questions;
            for (var c = p != null ? Home(p) : Category(ark); name == null && c != null; c = c.Parent)
            {
                name = c.Questions;
            }
        }
        return name != null && Questions.TryGetValue(name, out var set) ? set : null;
    }

    /// <summary>Name, end-level flag and support flag of a Salesforce product node; null when unknown.</summary>
    public (string Name, bool IsEnd, bool NotSupported)? Node(string epm)
    {
        var special = Special.FirstOrDefault(s => s.Epm == epm);
        if (special != null)
        {
            return (special.Name, true, false);
        }
        if (!int.TryParse(epm, out var ark))
        {
            return null;
        }
        var p = Product(ark);
        if (p != null)
        {
            return (p.Name, true, p.Discontinued);
        }
        var c = Category(ark);
        return c == null ? null : (c.Name, false, false);
    }

    /// <summary>The children of a hierarchy node ("" is the root): sub-categories (code names left out) and the products of a family or series.</summary>
    public IEnumerable<(int Ark, string Name, bool IsEnd, bool NotSupported)> Children(string epm)
    {
        if (string.IsNullOrEmpty(epm))
        {
            return Categories.Select(c => (c.Ark, c.Name, false, false));
        }
        var cat = int.TryParse(epm, out var ark) ? Category(ark) : null;
        if (cat == null)
        {
            return Enumerable.Empty<(int, string, bool, bool)>();
        }
        return cat.Children.Where(c => c.Type != 2).Select(c => (c.Ark, c.Name, false, false))
            .Concat(Products.Where(p => p.Family == ark || p.Series == ark).Select(p => (p.Ark, p.Name, true, p.Discontinued)));
    }

    #endregion

    #region Product database

    private const string SCHEMA = @"
CREATE TABLE Resource(fkResourceID INTEGER PRIMARY KEY, Value TEXT, RawValue TEXT, Unit TEXT);
CREATE TABLE Category(pkCategoryID INTEGER PRIMARY KEY, fkParentID INTEGER, fkShortNameID INTEGER NOT NULL, fkLongNameID INTEGER NOT NULL,
  TopLevelCategory TEXT, ""Order"" INTEGER, ProductCount INTEGER, ARKID INTEGER, ""Type"" INTEGER, Filter INTEGER, FilterResourceID INTEGER, fkProductID INTEGER);
CREATE TABLE Product(pkProductID INTEGER PRIMARY KEY, ARKID INTEGER, fkProductNameID INTEGER NOT NULL, fkCodeNameID INTEGER, CodeNameID INTEGER,
  FamilyId INTEGER, SeriesId INTEGER, MarketSegment INTEGER, OffRoadmap INTEGER, LaunchDate TEXT, Series TEXT, DriveCapacityGB REAL,
  HasBadge INTEGER, ProcessorBrandId INTEGER, HasCompatibleProducts INTEGER, HasCompatibleChipsets INTEGER, HasCompatibleProcessors INTEGER,
  HasChipsetComponents INTEGER, HasPCNMDDS INTEGER, HasOrderSpec INTEGER);
CREATE TABLE ProductOrderSpec(pkProductOrderSpecID INTEGER PRIMARY KEY, fkProductID INTEGER, ""Order"" INTEGER, Retired INTEGER, fkNameID INTEGER NOT NULL,
  fkSocketResourceID INTEGER, fkStepResourceID INTEGER, fkStepTdpResourceID INTEGER, fkOrderingCodeResourceID INTEGER, fkSpecCodeResourceID INTEGER,
  fkVtxResourceID INTEGER NOT NULL, fkEccnResourceID INTEGER, fkCcatsResourceID INTEGER, fkUsHtsResourceID INTEGER, fkRcpResourceID INTEGER NOT NULL);
CREATE TABLE SearchCache(fkProductID INTEGER, GraphicsSearchText TEXT, SocketSearchText TEXT);
CREATE TABLE Specification(pkSpecificationID INTEGER PRIMARY KEY, fkSectionID INTEGER NOT NULL, fkNameID INTEGER NOT NULL, fkValueID INTEGER NOT NULL,
  fkToolTipID INTEGER, ""Order"" INTEGER);
CREATE TABLE ProductSpecificationLink(fkProductID INTEGER, fkSpecificationID INTEGER);
CREATE TABLE CompatibleProductLink(fkProductID INTEGER, fkCompatibleProductID INTEGER, fkCompatibleProductNameResourceID INTEGER NOT NULL,
  fkSectionNameResourceID INTEGER, ""Type"" INTEGER, ""Order"" INTEGER)";

    /// <summary>The product database checksum for a language: it changes whenever the catalogue file changes.</summary>
    public string Checksum(string lang) =>
        Convert.ToHexString(SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(Hash + "/" + lang))).Substring(0, 32).ToLowerInvariant();

    /// <summary>The ark.sqlite file built from this catalogue (texts are the same for every language).</summary>
    public byte[] ArkDatabase()
    {
        lock (this)
        {
            if (_ark != null)
            {
                return _ark;
            }
            var path = Path.Combine(Path.GetTempPath(), $"standin-ark-{Guid.NewGuid():N}.sqlite");
            try
            {
                using (var db = new SQLiteConnection(path))
                {
                    foreach (var ddl in SCHEMA.Split(';'))
                    {
                        db.Execute(ddl);
                    }
                    db.RunInTransaction(() => Fill(db));
                }
                return _ark = File.ReadAllBytes(path);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }

    private void Fill(SQLiteConnection db)
    {
        var resources = new Dictionary<string, int>();
        int? R(string text)
        {
            if (text == null)
            {
                return null;
            }
            if (!resources.TryGetValue(text, out var id))
            {
                resources[text] = id = resources.Count + 1;
            }
            return id;
        }

        // Categories, parents before children, one row per category
        var categoryKeys = new Dictionary<Cat, int>();
        void AddCategory(Cat c, int order)
        {
            var key = categoryKeys[c] = categoryKeys.Count + 1;
            var count = Products.Count(p => p.Family == c.Ark || p.Series == c.Ark || p.CodeName == c.Ark);
            db.Execute("INSERT INTO Category VALUES (?,?,?,?,?,?,?,?,?,?,?,?)", key, c.Parent == null ? null : categoryKeys[c.Parent],
                R(c.Name), R(c.LongName ?? c.Name), Top(c).Icon, order, count, c.Ark, c.Type, c.Parent == null ? null : c.Filter, R(c.FilterName), null);
            for (var i = 0; i < c.Children.Count; i++)
            {
                AddCategory(c.Children[i], i + 1);
            }
        }
        for (var i = 0; i < Categories.Count; i++)
        {
            AddCategory(Categories[i], i + 1);
        }

        var productKeys = Products.Select((p, i) => (p.Ark, Key: i + 1)).ToDictionary(x => x.Ark, x => x.Key);
        var specKey = 0;
        foreach (var p in Products)
        {
            var key = productKeys[p.Ark];
            var processorLinks = p.Compatible.Any(x => Product(x.Ark) is Prod other && SearchType(other) == "Processor");
            db.Execute("INSERT INTO Product VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)", key, p.Ark, R(p.Name), R(Category(p.CodeName)?.CodeName),
                p.CodeName, p.Family, p.Series, p.Segment, p.OffRoadmap, p.Launch, p.SeriesText, p.CapacityGb, p.Badge, p.Brand,
                p.Compatible.Count > 0, false, processorLinks, false, false, p.OrderSpecs.Count > 0);

            for (var i = 0; i < p.OrderSpecs.Count; i++)
            {
                var o = p.OrderSpecs[i];
                db.Execute("INSERT INTO ProductOrderSpec VALUES (NULL,?,?,?,?,?,?,?,?,?,?,?,?,?,?)", key, i + 1, o.Retired, R(o.Name), R(o.Socket), R(o.Step),
                    R(o.StepTdp), R(o.OrderingCode), R(o.SpecCode), R(o.Vtx ?? "No"), R(o.Eccn), R(o.Ccats), R(o.UsHts), R(o.Rcp ?? "No"));
            }
            if (p.Graphics != null || p.Socket != null)
            {
                db.Execute("INSERT INTO SearchCache VALUES (?,?,?)", key, p.Graphics, p.Socket);
            }
            var order = 0;
            foreach (var section in p.Specs)
            {
                foreach (var spec in section.Value)
                {
                    db.Execute("INSERT INTO Specification VALUES (?,?,?,?,NULL,?)", ++specKey, R(section.Key), R(spec.Key), R(spec.Value), ++order);
                    db.Execute("INSERT INTO ProductSpecificationLink VALUES (?,?)", key, specKey);
                }
            }
            for (var i = 0; i < p.Compatible.Count; i++)
            {
                var x = p.Compatible[i];
                db.Execute("INSERT INTO CompatibleProductLink VALUES (?,?,?,?,?,?)", key, productKeys.TryGetValue(x.Ark, out var other) ? other : x.Ark,
                    R(x.Name ?? Product(x.Ark)?.Name ?? x.Ark.ToString()), R(x.Section), x.Type, i + 1);
            }
        }

        // Texts last: a number with a unit ("3.2 GHz") keeps the number as RawValue and the unit apart
        foreach (var text in resources)
        {
            var m = Regex.Match(text.Key, @"^(-?\d+(?:\.\d+)?)\s*(\S.*)?$");
            db.Execute("INSERT INTO Resource VALUES (?,?,?,?)", text.Value, text.Key, m.Success ? m.Groups[1].Value : text.Key,
                m.Success && m.Groups[2].Success ? m.Groups[2].Value : null);
        }
    }

    #endregion
}

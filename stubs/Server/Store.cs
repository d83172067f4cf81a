// Stand-in for the remote servers: the settings and the state they keep (registered users, issued
// tokens, cases with their comments and attachments), in memory and, with --State FILE, in a JSON file.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandIn;

#region State

public class State
{
    public List<UserRecord> Users = new List<UserRecord>();
    public List<CaseRecord> Cases = new List<CaseRecord>();
    /// <summary>Access token → owner and the refresh token it came from.</summary>
    public Dictionary<string, TokenRecord> AccessTokens = new Dictionary<string, TokenRecord>();
    /// <summary>Refresh token → owner's email.</summary>
    public Dictionary<string, string> RefreshTokens = new Dictionary<string, string>();
    public int NextCase = 10001;
    public long NextId = 1;
}

public class TokenRecord
{
    public string Email, Refresh;
}

public class UserRecord
{
    public string FirstName, LastName, Email, CountryPhone, Phone, Country, Language, UserName, PersonId, EnterpriseId;
    public DateTime Created;
}

public class CaseRecord
{
    public string CaseNumber, Subject, Status, CaseType, ContactName, ContactEmail, ProductNodeId, ProductEPMId, ProductName, Description;
    public DateTime Created, Modified;
    public List<DetailRecord> TSDetails = new List<DetailRecord>();
    public List<DetailRecord> EVDetails = new List<DetailRecord>();
    public List<CommentRecord> Comments = new List<CommentRecord>();
}

public class DetailRecord
{
    public string QuestionNumber, Question, DetailNumber, AnswerNumber, Answer;
}

public class CommentRecord
{
    public bool ByAgent, Feed;
    public string FirstName, Name, Email, Body;
    public DateTime Created;
    public List<AttachmentRecord> Attachments = new List<AttachmentRecord>();
}

public class AttachmentRecord
{
    public string Id, FileType, FileName, Data;
}

#endregion

public class Store
{
    #region Settings

    /// <summary>The user that the sign-in stand-in approves.</summary>
    public string UserName { get; set; }
    public string UserEmail { get; set; }
    /// <summary>APIVERSION's least_version / latest_version.</summary>
    public string ApiMinVersion { get; set; }
    public string ApiCurrentVersion { get; set; }
    /// <summary>APIVERSION's url_domain; empty means the host the request came to.</summary>
    public string ApiDomain { get; set; }
    /// <summary>Folder of catalogue.json, labels.json, contact-support.json.</summary>
    public string DataDir { get; set; }
    /// <summary>JSON file the state is loaded from and saved to; none keeps it in memory only.</summary>
    public string StateFile { get; }

    #endregion

    private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
    private readonly object _lock = new object();
    private readonly State _state;

    public Store(IConfiguration config)
    {
        UserName = config["UserName"] ?? "Sam Tester";
        UserEmail = config["UserEmail"] ?? "sam.tester@example.com";
        ApiMinVersion = config["ApiMinVersion"] ?? "1.0";
        ApiCurrentVersion = config["ApiCurrentVersion"] ?? ApiMinVersion;
        ApiDomain = config["ApiDomain"];
        DataDir = config["Data"] ?? Path.Combine(AppContext.BaseDirectory, "data");
        StateFile = config["State"];
        _state = StateFile != null && File.Exists(StateFile) ? FromJson<State>(File.ReadAllBytes(StateFile)) : new State();
    }

    #region State access

    public T Read<T>(Func<State, T> read)
    {
        lock (_lock)
        {
            return read(_state);
        }
    }

    public T Change<T>(Func<State, T> change)
    {
        lock (_lock)
        {
            var result = change(_state);
            if (StateFile != null)
            {
                File.WriteAllBytes(StateFile + ".tmp", JsonSerializer.SerializeToUtf8Bytes(_state, _options));
                File.Move(StateFile + ".tmp", StateFile, true);
            }
            return result;
        }
    }

    public Catalogue Catalogue() => StandIn.Catalogue.Load(DataDir);

    public JsonNode DataFile(string name) => JsonNode.Parse(File.ReadAllBytes(Path.Combine(DataDir, name)));

    public static T FromJson<T>(byte[] json) => JsonSerializer.Deserialize<T>(json, _options);

    #endregion

    #region Tokens

    public static string NewToken(string kind) => $"{kind}.{RandomNumberGenerator.GetHexString(40, true)}";

    /// <summary>Issues an access and a refresh token for a user.</summary>
    public (string Access, string Refresh) SignIn(string email) => Change(s =>
    {
        var refresh = NewToken("rt");
        var access = NewToken("00DSTANDIN!at");
        s.RefreshTokens[refresh] = email;
        s.AccessTokens[access] = new TokenRecord { Email = email, Refresh = refresh };
        return (access, refresh);
    });

    /// <summary>The email of the user whose bearer token the request carries; null when it is none this server issued.</summary>
    public string UserOf(HttpRequest request)
    {
        var header = request.Headers.Authorization.ToString().Trim();
        var space = header.IndexOf(' ');
        var token = space > 0 ? header.Substring(space + 1).Trim() : header;
        return token.Length == 0 ? null : Read(s => s.AccessTokens.TryGetValue(token, out var t) ? t.Email : null);
    }

    public (string Name, string Email) Person(string email)
    {
        if (string.Equals(email, UserEmail, StringComparison.OrdinalIgnoreCase))
        {
            return (UserName, UserEmail);
        }
        var user = Read(s => s.Users.FirstOrDefault(u => u.Email == email));
        return (user == null ? email : $"{user.FirstName} {user.LastName}", email);
    }

    #endregion

    #region Lenient JSON

    /// <summary>
    /// Parses a request body the way the app writes them: raw control characters inside strings are
    /// escaped and a backslash that starts no valid escape is taken literally. Null when it is no JSON.
    /// </summary>
    public static JsonNode ParseLenient(string body)
    {
        var json = new StringBuilder(body.Length + 16);
        var inString = false;
        for (var i = 0; i < body.Length; i++)
        {
            var c = body[i];
            if (!inString || c == '"')
            {
                inString ^= c == '"';
                json.Append(c);
            }
            else if (c == '\\')
            {
                var next = i + 1 < body.Length ? body[i + 1] : ' ';
                var unicode = next == 'u' && i + 5 < body.Length && body.Substring(i + 2, 4).All(Uri.IsHexDigit);
                if (unicode || "\"\\/bfnrt".IndexOf(next) >= 0)
                {
                    json.Append(c).Append(next);
                    i++;
                }
                else
                {
                    json.Append("\\\\");
                }
            }
            else
            {
                json.Append(c < ' ' ? $"\\u{(int)c:x4}" : c.ToString());
            }
        }
        try
        {
            return JsonNode.Parse(json.ToString());
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>A string member; JSON null, a missing member and the text "null" all give null.</summary>
    public static string Str(JsonNode node, string name)
    {
        var value = node?[name];
        var text = value == null ? null : value.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : value.ToJsonString();
        return text == "null" ? null : text;
    }

    public static bool Bool(JsonNode node, string name) =>
        node?[name] is JsonValue value && (value.GetValueKind() == JsonValueKind.True || string.Equals(Str(node, name), "true", StringComparison.OrdinalIgnoreCase));

    #endregion
}

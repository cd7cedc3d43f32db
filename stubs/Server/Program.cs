// Stand-in for the company's ERP web service, on this machine: only what the app calls.
// Officers come from users.json and live in memory while it runs. Operation 2 answers a company's
// users; operation 5 updates an officer's own fields and photo; the photo is served at
// Images/User/{company}_{id}.jpg.
using System.Text.Json.Nodes;

namespace Server
{
    public class Program
    {
        public static void Main(string[] args) => Start(args.Length > 0 ? args[0] : "http://localhost:5000").WaitForShutdown();

        /// <summary>Starts the service at url (port 0: a free one; app.Urls tells which).</summary>
        public static WebApplication Start(string url)
        {
            JsonArray users = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "users.json"))).AsArray();
            var photos = new Dictionary<string, byte[]>();
            var app = WebApplication.Create();
            app.Urls.Add(url);

            // "0" (or nothing) asked for a field means any.
            bool Fits(JsonNode user, JsonObject q, string key) => (string)q[key] is null or "0" || (string)user[key] == (string)q[key];

            app.MapPost("/api/Get_Lt_User_Info", (JsonObject q) =>
            {
                lock (users) return users.Where(u => Fits(u, q, "_cc") && Fits(u, q, "_id") && Fits(u, q, "_dept") && Fits(u, q, "_loc")).Select(u => u.DeepClone()).ToList();
            });

            app.MapPost("/api/Set_Lt_User_Ins_Upd_Del", (JsonObject q) =>
            {
                lock (users)
                {
                    var user = users.FirstOrDefault(u => (string)u["_id"] == (string)q["_id"] && (string)u["_cc"] == (string)q["_cc"]);
                    if (user == null) return new { _Result = false, _Message = "User " + q["_id"] + " is not an officer of this company." };
                    foreach (var key in new[] { "_fn", "_em", "_mob", "_off_lat", "_off_lng", "_pre_add" }) user[key] = (string)q[key];
                    if (q["_img_byte"] is JsonNode img) photos[q["_cc"] + "_" + q["_id"] + ".jpg"] = Convert.FromBase64String((string)img);
                    return new { _Result = true, _Message = "Saved." };
                }
            });

            app.MapMethods("/Images/User/{name}", new[] { "GET", "HEAD" }, (string name) =>
            {
                lock (users) return photos.TryGetValue(name, out var img) ? Results.File(img, "image/jpeg") : Results.NotFound();
            });

            app.Start();
            return app;
        }
    }
}

/*
 * Helpers that reach the running site over HTTP and its PostgreSQL database directly. Session
 * state lives in whichever client a test passes around. Api and AddPost return the parsed JSON
 * body, and Submit returns the page HTML. Tests run one at a time because they all share this one
 * site and database.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sample.Tests
{
    // The site that run.sh started, reached over HTTP as a browser or another caller would.
    static class Site
    {
        public const string Url = "http://127.0.0.1:8080";

        /// <summary>
        /// Each call gets a new cookie container, so two clients never share a login.
        /// </summary>
        public static HttpClient Browser() =>
            new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Url) };

        public static string NewEmail() => Guid.NewGuid().ToString("N") + "@example.com";

        public static async Task<JsonElement> Api(string action, object body = null)
        {
            using var client = Browser();
            // A null body means a GET; otherwise the body is serialized as JSON and POSTed. This
            // fresh client carries no session cookies.
            var response = body == null
                ? await client.GetAsync("/api/SampleApi/" + action)
                : await client.PostAsync("/api/SampleApi/" + action, new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json"));
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        }

        public static async Task<string> Submit(HttpClient browser, string page, string email, string password)
        {
            var response = await browser.PostAsync(page, new FormUrlEncodedContent(new Dictionary<string, string> { ["Email"] = email, ["Password"] = password }));
            // HttpClient follows redirects by default, so this is the HTML of the page a post ends
            // on, such as the dashboard after an admin login.
            return await response.Content.ReadAsStringAsync();
        }

        public static async Task<JsonElement> AddPost(HttpClient client, string title, string userId, string file = null)
        {
            var form = new MultipartFormDataContent
            {
                { new StringContent(title), "Title" },
                { new StringContent("about " + title), "Description" },
                { new StringContent(userId), "UserId" },
                { new ByteArrayContent(Encoding.ASCII.GetBytes("image of " + title)), "Image", file ?? title + ".png" },
            };
            var response = await client.PostAsync("/api/SampleApi/addPost", form);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        }

        public static (string Email, string Password) NewAdmin()
        {
            // Admins are inserted straight into the admins table with a fixed password. The quoted
            // column names match the columns' case.
            var admin = (NewEmail(), "secret");
            using var db = new NpgsqlConnection("Host=127.0.0.1;Database=sample;Username=sample;Password=sample");
            db.Open();
            using var insert = new NpgsqlCommand("INSERT INTO admins (\"Email\", \"Password\") VALUES (@email, @password)", db);
            insert.Parameters.AddWithValue("email", admin.Item1);
            insert.Parameters.AddWithValue("password", admin.Item2);
            insert.ExecuteNonQuery();
            return admin;
        }
    }
}

using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SdkSceneTests : SceneTest
{
    [Fact]
    public void Ads_tester_shows_a_row_per_listed_network_coloured_by_each_ad()
    {
        var all = Scenes.Ads("");
        Engine.Play(0.02f);
        // An empty network list shows every network: 19 rows under the first child of the root.
        Assert.Equal(19, all.transform.First().Count());

        var root = Scenes.Ads("AdMob,IronSource");
        Engine.Play(0.02f);
        var rows = root.transform.First(t => t.name == "Container").ToArray();
        Assert.Equal(new[] { "AdMob", "IronSource" }, rows.Select(r => r.gameObject.GetComponentInChildren<Text>().text));
        // Local helpers find a row's button by its object name, and that button's Image colour.
        Button Button(int row, string name) => rows[row].First(t => t.name == name).GetComponent<Button>();
        Color Colour(int row, string name) => Button(row, name).GetComponent<Image>().color;

        Assert.False(Button(1, "banner").interactable);
        Assert.Equal(Color.yellow, Colour(0, "banner"));
        Assert.Equal(Color.green, Colour(0, "fs"));
        Assert.Equal(Color.green, Colour(1, "rv"));

        Assert.True(Commands.Run("ads", root, "click AdMob/fs"));
        Assert.Contains("Show InterstitialAd ANDROID_ADMOB_INTERSTITIAL_AD_UNIT_ID", logs);
        // Colours update only on a later frame, so one short Play comes before checking that
        // AdMob's fs turned red while IronSource's stayed green.
        Engine.Play(0.02f);
        Assert.Equal(Color.red, Colour(0, "fs"));
        Assert.Equal(Color.green, Colour(1, "fs"));
    }

    [Fact]
    public void Sdk_tester_shows_the_cohort_and_purchases_answer_unpaid()
    {
        var root = Scenes.Sauce(null);
        Engine.Play(0.02f);
        // A null cohort is expected to read as None / Control.
        Assert.Equal("Cohort : None / Control", root.GetComponentInChildren<Text>().text);
        Assert.True(Commands.Run("sauce", root, "click Purchase"));
        Assert.Contains("Purchase failed for product : io.dalmevan.iap.nonconsumable (reason : PurchasingUnavailable)", logs);

        root = Scenes.Sauce("B");
        Engine.Play(0.02f);
        Assert.Equal("Cohort : B", root.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void Cross_promotion_is_shown_once_and_hidden_with_its_container()
    {
        var root = Scenes.CrossPromo();
        Engine.Play(1);
        // After a whole second exactly one shown line must appear, so the promotion is not shown
        // again each frame.
        Assert.Single(logs, "Cross-promotion shown: BigSquare-placeholder");
        Assert.True(Commands.Run("crosspromo", root, "close"));
        Assert.Contains("Cross-promotion hidden", logs);
    }

    [Fact]
    public void Integration_report_is_sent_once_a_token_is_set_and_again_while_it_fails()
    {
        var reporter = Scenes.Mixpanel("").GetComponent<mixpanel.IntegrationReporter>();
        Engine.Play(0.1f);
        // With an empty token nothing is sent.
        Assert.Empty(WWW.requests);

        reporter.token = "tok";
        Engine.Play(0.1f);
        // The payload follows data= as base64 JSON, decoded here to check the event name and
        // distinct_id.
        var data = WWW.requests.Single().Split("data=")[1];
        var json = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(data));
        Assert.Equal("Integration", (string)LitJson.JsonMapper.ToObject(json)["event"]);
        Assert.Equal("tok", (string)LitJson.JsonMapper.ToObject(json)["properties"]["distinct_id"]);

        WWW.requests.Clear();
        reporter.enabled = true;
        // Re-enabled and offline, the reporter must retry more than once in 0.1 s; back online,
        // the count stops growing and it disables itself.
        WWW.offline = true;
        Engine.Play(0.1f);
        Assert.True(WWW.requests.Count > 1);
        WWW.offline = false;
        Engine.Play(0.1f);
        int sent = WWW.requests.Count;
        Engine.Play(0.5f);
        Assert.Equal(sent, WWW.requests.Count);
        Assert.False(reporter.enabled);
    }
}

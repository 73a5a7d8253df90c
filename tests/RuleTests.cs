/*
 * Calls the project's classes directly rather than through the player: settings, packing, saved
 * values, card deals and heat-map images. Each test gets a fresh game-folder copy from Play, which
 * is never started here, and runs with it as the current directory so relative paths land there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BayatGames.SaveGameFree;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Rules that the jobs rest on, through the project's classes; run in a fresh game folder.</summary>
public class RuleTests : IDisposable
{
    readonly Play play = new Play();
    readonly string cwd = Directory.GetCurrentDirectory();

    /// <summary>
    /// The current directory is process-wide, which is why parallel test runs are off for the
    /// assembly.
    /// </summary>
    public RuleTests() { Directory.SetCurrentDirectory(play.Dir); }
    /// <summary>
    /// Restores the directory before Play deletes the folder.
    /// </summary>
    public void Dispose() { Directory.SetCurrentDirectory(cwd); play.Dispose(); }

    [Fact]
    public void SettingsFileIsMadeWithDefaultsAndKeepsWhatIsSaved()
    {
        var path = play.File("YOUR_RESOURCES/Settings/GeneralSetting.xml");
        // Loading before anything is saved yields the default 3 and creates the settings file.
        Assert.Equal("3", SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceTime));
        Assert.True(File.Exists(path));
        SettingRepository.Save(SettingRepository.GeneralSetting.GazeTraceWidth, "9");
        Assert.Equal("9", SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceWidth));
        // Saving one setting leaves the others unchanged.
        Assert.Equal("3", SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceTime));
    }

    [Fact]
    public void PackerClampsAndPacksChannels()
    {
        Assert.Equal(16515135f, Packer.ToFloat(1f, 0f, 0f, 1f));
        // The Vector4 overload clamps each channel to 0..1: (2, -1, 0, 5) packs the same as (1, 0,
        // 0, 1).
        Assert.Equal(Packer.ToFloat(1f, 0f, 0f, 1f), Packer.ToFloat(new Vector4(2f, -1f, 0f, 5f)));
        Assert.Equal(16777215f, Packer.ToFloat(1f, 1f, 1f));
        Assert.Equal(8388607f, Packer.ToFloat(1f, 0.5f));
    }

    [Fact]
    public void SavedValuesComeBackAfterARestartAndMissingKeysGiveTheDefault()
    {
        // AudioProfile is a non-public nested type, so the generic Save and Load are bound to it
        // with MakeGenericMethod; its constructor takes name, volume and mute, as the property
        // checks below show.
        var profileType = typeof(OptionManager).GetNestedType("AudioProfile", BindingFlags.NonPublic);
        var profile = Activator.CreateInstance(profileType, "BGMVol", -12.5f, true);
        typeof(SaveGame).GetMethod("Save").MakeGenericMethod(profileType).Invoke(null, new[] { "AUDIO_PROFILE_BGMVol", profile });
        SaveGame.Save<Color>("color0", new Color(0.1f, 0.2f, 0.3f, 0.4f));
        SaveGame.Save<List<int>>("layout", new List<int> { 3, 1, 2 });

        var back = typeof(SaveGame).GetMethod("Load", new[] { typeof(string) }).MakeGenericMethod(profileType).Invoke(null, new object[] { "AUDIO_PROFILE_BGMVol" });
        Assert.Equal("BGMVol", profileType.GetProperty("mixer_name").GetValue(back));
        Assert.Equal(-12.5f, profileType.GetProperty("mixer_volume").GetValue(back));
        Assert.Equal(true, profileType.GetProperty("mixer_mute").GetValue(back));
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.4f), SaveGame.Load<Color>("color0", Color.white));
        Assert.Equal(new List<int> { 3, 1, 2 }, SaveGame.Load<List<int>>("layout"));
        // A key never saved loads as null through the one-argument Load; the overload with a
        // default returns that default, 8.
        Assert.Null(typeof(SaveGame).GetMethod("Load", new[] { typeof(string) }).MakeGenericMethod(profileType).Invoke(null, new object[] { "AUDIO_PROFILE_SEVol" }));
        Assert.Equal(8f, SaveGame.Load<float>("panellength", 8));
    }

    [Fact]
    public void CardDealsCountAnInitialWithNoWordsAsOneWithoutPictures()
    {
        // Initial and Dic are static, so they are kept here and restored in finally for the other
        // tests.
        var initial = WordInputer.Initial;
        var dic = WordInputer.Dic;
        try
        {
            // 46 initials k0..k45, each with an empty word list except k1, which gets one word.
            WordInputer.Initial = Enumerable.Range(0, 46).Select(i => "k" + i).ToList();
            WordInputer.Dic = WordInputer.Initial.ToDictionary(k => k, k => new List<WordInputer.WordProfile>());
            WordInputer.Dic["k1"].Add(new WordInputer.WordProfile("k1", "Sample"));
            foreach (var game in new[] { typeof(ConcentrationGameCreater), typeof(KarutaCreater) })
            {
                // GetUninitializedObject builds the creator without its constructor; the first
                // MoveNext runs the private coroutine to its first yield, whose object carries
                // both lists.
                var check = (System.Collections.IEnumerator)game.GetMethod("CheckImageDataList_Coroutine", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(System.Runtime.Serialization.FormatterServices.GetUninitializedObject(game), new object[] { 46 });
                Assert.True(check.MoveNext());
                Assert.Equal(new List<string> { "k1" }, check.Current.GetType().GetProperty("existImageDataList").GetValue(check.Current));
                Assert.Equal(45, ((List<string>)check.Current.GetType().GetProperty("notExistImageDataList").GetValue(check.Current)).Count);
            }
        }
        finally
        {
            WordInputer.Initial = initial;
            WordInputer.Dic = dic;
        }
    }

    [Fact]
    public void HeatMapIsHotterWhereLookedLongerTransparentElsewhereAndTheLineJoinsThePoints()
    {
        // Eleven samples at (50, 50) and one at (300, 150) on a 400 by 200 screen: the first call
        // draws the heat map, the second the line, both named after t in YOUR_RECORD.
        var pos = new int[12, 2];
        for (int i = 0; i < 11; i++) { pos[i, 0] = 50; pos[i, 1] = 50; }
        pos[11, 0] = 300; pos[11, 1] = 150;
        var calc = new HeatMap_Calc.Calc_Class();
        calc.Calc(pos, new[] { 400, 200 }, 12, 30, true, false, false, "t", "");
        calc.Calc(pos, new[] { 400, 200 }, 12, 30, false, true, false, "t", "");
        using (var hm = new System.Drawing.Bitmap(play.File("YOUR_RECORD/t_HM.png")))
        using (var line = new System.Drawing.Bitmap(play.File("YOUR_RECORD/t_Line.png")))
        {
            // Screen points have their origin at the bottom-left, the images at the top-left.
            var longer = hm.GetPixel(50, 149);
            // Screen y 50 flips to image row 200 - 1 - 50 = 149, and y 150 to row 49.
            Assert.True(longer.A > 0);
            Assert.True(longer.R > hm.GetPixel(300, 49).R);
            Assert.Equal(0, hm.GetPixel(200, 190).A);
            // (175, 99) is the midpoint of the flipped points (50, 149) and (300, 49), so it lies
            // on the line.
            Assert.True(line.GetPixel(175, 99).A > 0);
            Assert.Equal(0, line.GetPixel(50, 10).A);
        }
    }
}

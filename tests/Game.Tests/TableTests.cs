/*
 * Feeds small tab-separated text packs through TableUnPacker and TableLoader and checks the typed
 * templates that come out. Each '#name' line starts a table, the next line names its columns, and
 * each later line is a row keyed by its Id. Errors logged while parsing are captured through
 * Application.logMessageReceived, and the handler is removed in finally so it does not outlive the
 * test.
 */
using System.Collections.Generic;
using System.Text;
using com.bribevex.Common;
using com.bribevex.SDK.Audio;
using DataPacker;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TableTests
    {
        private static Dictionary<System.Type, IDictionary<int, IData>> Load(string pack)
        {
            var tables = new Dictionary<System.Type, IDictionary<int, IData>>();
            // LoadTables fills the given dictionary with one entry per template type, each mapping
            // Id to its row.
            TableLoader.LoadTables(new TableUnPacker(Encoding.UTF8.GetBytes(pack)), tables);
            return tables;
        }

        [Fact]
        public void A_text_pack_reads_into_templates_by_column()
        {
            var errors = new List<string>();
            // Only error-level messages are kept, since the asserts look for parse errors.
            Application.LogCallback onLog = (condition, stack, type) =>
            {
                if (type == LogType.Error) errors.Add(condition);
            };
            Application.logMessageReceived += onLog;
            try
            {
                // The pack mixes valid rows with a non-boolean IsLoop, an empty DefaultVolume, a
                // repeated Id 2, a non-numeric DelayTimes and an empty AudioIds, so each fallback
                // is exercised.
                var tables = Load(
                    "#audio\nId\tEnum\tPath\tAudioType\tIsLoop\tIsFadeIn\tIsFadeOut\tDefaultVolume\n" +
                    "1\tButton\tSounds/Button\tEffect\tfalse\ttrue\tfalse\t0.5\n" +
                    "2\tBgm\tSounds/Bgm\tMusic\tmaybe\tfalse\tfalse\t\n" +
                    "2\tAgain\tSounds/Again\tMusic\ttrue\tfalse\tfalse\t1\n" +
                    "#voice\nId\tVoiceName\tVoiceId\tComment\tDelayTimes\tAudioIds\n" +
                    "7\tHello\tv7\tignored\t3\t1|2|15\n" +
                    "8\tBad\tv8\t\tx1\t\n");

                var audio = tables[typeof(TableTemplateAudio)];
                // The repeated Id 2 leaves two audio rows, and the row kept is the first one: Bgm,
                // not Again.
                Assert.Equal(2, audio.Count);
                var button = (TableTemplateAudio)audio[1];
                Assert.Equal("Button", button.EnumString);
                // Path values gain the Audios/ prefix when loaded.
                Assert.Equal("Audios/Sounds/Button", button.ResourcePath);
                Assert.Equal(AudioManager.AudioTypeSource.AudioType.Effect, button.AudioType);
                Assert.False(button.IsLoop);
                Assert.True(button.IsFadeIn);
                Assert.Equal(0.5f, button.DefaultVolume);
                var bgm = (TableTemplateAudio)audio[2];
                Assert.Equal("Bgm", bgm.EnumString);
                Assert.Equal(AudioManager.AudioTypeSource.AudioType.Music, bgm.AudioType);
                // 'maybe' reads as false and logs an error that names it; the empty volume reads
                // as 0.
                Assert.False(bgm.IsLoop);
                Assert.Contains(errors, e => e.Contains("StringToBool error from") && e.Contains("maybe"));
                Assert.Equal(0f, bgm.DefaultVolume);
                // The second row with Id 2 must log an error whose text contains the string
                // matched here.
                Assert.Contains(errors, e => e.Contains("表格存在相同Id"));

                var voice = tables[typeof(TableTemplateVoice)];
                var hello = (TableTemplateVoice)voice[7];
                Assert.Equal("v7", hello.VoiceId);
                Assert.Equal(3, hello.DelayTimes);
                // AudioIds splits on '|' into integers.
                Assert.Equal(new[] { 1, 2, 15 }, hello.AudioIds);
                var bad = (TableTemplateVoice)voice[8];
                // A non-numeric DelayTimes reads as -1, and an empty AudioIds as an empty array.
                Assert.Equal(-1, bad.DelayTimes);
                Assert.Empty(bad.AudioIds);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }

        [Fact]
        public void An_unknown_enum_name_reads_as_the_invalid_value()
        {
            var tables = Load(
                "#audio\nId\tEnum\tPath\tAudioType\tIsLoop\tIsFadeIn\tIsFadeOut\tDefaultVolume\n" +
                "3\tOdd\tSounds/Odd\tNoSuchType\tfalse\tfalse\tfalse\t1\n");

            var odd = (TableTemplateAudio)tables[typeof(TableTemplateAudio)][3];
            // An unrecognised enum name maps to the type's invalid value, which lies outside the
            // defined members.
            Assert.Equal(TypeUtils.GetEnumInvalid<AudioManager.AudioTypeSource.AudioType>(), odd.AudioType);
            Assert.False(odd.AudioType.IsEnumDefined());
        }
    }
}

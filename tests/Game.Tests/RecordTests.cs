/*
 * Checks GameRecord storage in PlayerPrefs. Role data saved under one RoleId reads back in a new
 * record after EngineLoop.Reset, while another RoleId starts from defaults. Account saves keep
 * each account's channel apart and store no password.
 */
using com.bribevex.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RecordTests
    {
        [Fact]
        public void A_role_saved_through_PlayerPrefs_reads_back_in_the_next_start()
        {
            var record = new GameRecord();
            record.RoleId = 4242;
            record.Role.Level = 7;
            record.Role.HintCount = 9;
            record.Role.LeverStarCounts.Add(3);
            record.System.IsMusicOn = false;
            record.Save();

            EngineLoop.Reset();

            var next = new GameRecord();
            // System settings read back before any RoleId is set; role fields load once RoleId is
            // set.
            Assert.False(next.System.IsMusicOn);
            next.RoleId = 4242;
            Assert.Equal(7, next.Role.Level);
            Assert.Equal(9, next.Role.HintCount);
            Assert.Equal(new[] { 3 }, next.Role.LeverStarCounts);

            next.RoleId = 4243;
            // A RoleId with nothing saved gives a default role.
            Assert.Equal(0, next.Role.Level);
        }

        [Fact]
        public void Saving_the_login_keeps_no_password_and_each_account_its_own_settings()
        {
            var record = new GameRecord();
            record.SaveAccoundInfo("rec-a", "secret-a");
            record.SaveAccoundInfo("rec-a", "secret-a", "7", null);
            // first stays rec-a's account object after rec-b is saved, keeping its own channel.
            var first = record.Account;
            record.SaveAccoundInfo("rec-b", "secret-b", "8", null);

            Assert.Equal("7", first.LastChannel);
            Assert.Equal("8", record.Account.LastChannel);
            var saved = Singleton<PlayerPrefsSystem>.Instance.GetString("rec-a", "");
            Assert.Contains("\"7\"", saved);
            Assert.DoesNotContain("secret", saved);
            Assert.DoesNotContain("secret", Singleton<PlayerPrefsSystem>.Instance.GetString("rec-b", ""));
        }
    }
}

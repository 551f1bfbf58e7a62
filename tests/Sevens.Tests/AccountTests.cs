/*
 * Drives the game through Play to the account panel and checks two sign-ins: VkBtn with a test
 * account from SEVENS_VK_ACCOUNT, and FbBtn with SEVENS_FB_ACCOUNT unset. Both tests start from
 * OpenAccount, which starts the server, runs "wait 3", then clicks options and account and waits
 * until VkBtn shows. The results are read from the account the server bound to
 * AFJsonRpc.DeviceUID, from PlayerPrefs and from files under play.DataPath.
 */
using System;
using System.IO;
using Server;
using UnityEngine;
using Xunit;

namespace Sevens.Tests
{
    public class AccountTests
    {
        private static Play OpenAccount()
        {
            Play.StartServer();
            var play = new Play();
            play.Do("wait 3");
            play.Click("options");
            play.WaitFor("[settings]");
            play.Click("account");
            play.WaitFor("<VkBtn>");
            return play;
        }

        [Fact]
        public void SignInBindsTheAccountKeepsTheNameAndAvatar()
        {
            // The avatar URL points at this temporary file holding bytes 1, 2, 3, and the last
            // assert expects those same bytes in myava.jpg under play.DataPath.
            var avatar = Path.GetTempFileName();
            File.WriteAllBytes(avatar, new byte[] { 1, 2, 3 });
            // The fields are id|first name|last name|avatar URL, so UserId should be "77" and the
            // name "Ivan Petrov".
            Environment.SetEnvironmentVariable("SEVENS_VK_ACCOUNT", "77|Ivan|Petrov|file://" + avatar);
            try
            {
                var play = OpenAccount();
                play.Click("VkBtn");
                var look = play.WaitFor("[settings]");
                Assert.DoesNotContain("[account]", look);

                var bound = ServerHost.GetAccount(AFJsonRpc.DeviceUID);
                Assert.Equal("Ivan Petrov", bound.Name);
                Assert.Equal("77", bound.UserId);
                Assert.Equal("3", bound.AuthType);
                Assert.Equal("Ivan Petrov", PlayerPrefs.GetString("my_name", ""));
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(play.DataPath, "myava.jpg")));
            }
            finally
            {
                // Environment variables belong to the whole process, so clearing the account in
                // finally keeps it from reaching other tests even when an assert fails.
                Environment.SetEnvironmentVariable("SEVENS_VK_ACCOUNT", null);
            }
        }

        [Fact]
        public void SignInWithNoTestAccountIsRefusedAndOkReturns()
        {
            // With the variable unset, the FbBtn sign-in must fail with the message and its
            // OkAccountMessBtn, while VkBtn is shown off.
            Environment.SetEnvironmentVariable("SEVENS_FB_ACCOUNT", null);
            var play = OpenAccount();
            play.Click("FbBtn");
            var look = play.WaitFor("Failed, try again later!");
            Assert.Contains("<OkAccountMessBtn>", look);
            Assert.Contains("<VkBtn off>", look);

            play.Click("OkAccountMessBtn");
            look = play.WaitFor("[settings]");
            Assert.DoesNotContain("[message]", look);
            // An empty UserId shows that the refused attempt bound no account.
            Assert.Equal("", ServerHost.GetAccount(AFJsonRpc.DeviceUID).UserId);
        }
    }
}

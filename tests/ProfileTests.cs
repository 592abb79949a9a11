/*
 * These tests run the profile start-up and registration paths and check the Valid, Error and
 * Message fields that Profile returns, plus the registry value that Registry writes under the
 * current user. The second test stores a profile row in talmerio.db before reading it. It then
 * points ServiceUrl at a FreePort address, so the same stored profile gives the connection error
 * instead of the key error.
 */
using LiteDB;
using System.IO;
using System.Threading.Tasks;
using talmerio.Functions;
using talmerio.Models;
using Xunit;

namespace talmerio.Tests
{
    public class ProfileTests : TestHost
    {
        [Fact]
        public async Task WithoutAStoredProfileTheStartOpensRegistration()
        {
            // With no stored row, Valid and Error are both false, and that pair is what tells this
            // case apart from a refused key.
            var result = await new Profile().ReadLocalProfile();

            Assert.False(result.Valid);
            Assert.False(result.Error);
        }

        [Fact]
        public async Task AStoredProfileIsRefusedByTheLicenceServiceOrFailsToReachIt()
        {
            // The using block closes the database before Profile opens the same file.
            using (var db = new LiteDatabase(Path.Combine(AppFolder, "talmerio.db")))
            {
                db.GetCollection<_Profile>("profile").Insert(new _Profile { Id = 1, Email = "pilot@mail.example", ProdKey = "KEY-1" });
            }

            var refused = await new Profile().ReadLocalProfile();
            Assert.True(refused.Error);
            Assert.False(refused.Valid);
            Assert.Equal(GlobalSettings.LicenseKeyError, refused.Message);

            // Only the message separates an unreachable service from a refused key, since Error is
            // true in both cases.
            GlobalSettings.ServiceUrl = "http://127.0.0.1:" + FreePort();
            var unreachable = await new Profile().ReadLocalProfile();
            Assert.True(unreachable.Error);
            Assert.Equal(GlobalSettings.ServerConnectionError, unreachable.Message);
        }

        [Fact]
        public async Task RegistrationWithARefusedKeyStoresNothing()
        {
            var result = await new Profile().RegisterProfile("pilot@mail.example", "KEY-2");

            Assert.False(result.Valid);
            Assert.Equal(GlobalSettings.LicenseKeyError, result.Message);
            // A refused key must leave the profile collection empty and must not copy KEY-2 into
            // GlobalSettings.ProdKey.
            Assert.Null(Row<_Profile>("profile"));
            Assert.NotEqual("KEY-2", GlobalSettings.ProdKey);
        }

        [Fact]
        public void TheProgramFolderIsRecordedInTheUsersRegistry()
        {
            new Registry().SetREXPath();

            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\talmerio"))
            {
                // The stored Path value must match AppFolder exactly.
                Assert.Equal(AppFolder, key.GetValue("Path"));
            }
        }
    }
}

/*
 * Checks that TDE.Initialize rejects an empty name and an unlicensed application with distinct
 * error codes, naming the application in the message, and stays uninitialized. The assembly
 * attribute runs every test in sequence, since they act on the static TDE.
 */
using BrariVan.Application.Framework.AOM;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrariVan.Application.Framework.AOM.Tests
{
    public class InitializeTests
    {
        [Fact]
        public void Initialize_RefusesEmptyNameAndUnlicensedApplication()
        {
            ApplicationErrorException empty = Assert.Throws<ApplicationErrorException>(() => TDE.Initialize(""));
            Assert.Same(ApplicationErrorCode.InvalidApplicationName, empty.ErrorCode);

            ApplicationErrorException unlicensed = Assert.Throws<ApplicationErrorException>(() => TDE.Initialize("BrariVan! Technician Client"));
            Assert.Same(ApplicationErrorCode.InvalidLicense, unlicensed.ErrorCode);
            Assert.Contains("BrariVan! Technician Client", unlicensed.Message);
            Assert.False(TDE.IsInitialized);
        }
    }
}

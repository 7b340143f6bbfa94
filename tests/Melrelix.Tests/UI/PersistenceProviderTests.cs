/*
 * Checks that PersistenceProvider keeps named strings in a file, that a second instance on the
 * same path reads them back, and that a missing key reports as absent and reads as null.
 */
using System.IO;
using ActionLib.Platforms;
using Xunit;

namespace Melrelix.Tests.UI
{
    public class PersistenceProviderTests
    {
        [Fact]
        public void writtenDataIsFoundAndReadBackByANewInstance()
        {
            // A random folder under the temp path keeps this test's file apart from any other run.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string file = Path.Combine(folder, "storage.json");
            try
            {
                PersistenceProvider writer = new PersistenceProvider(file);
                Assert.False(writer.dataExists("save"));
                writer.writeData("save", "<data level=\"3\"/>");
                writer.writeData("campaign", "ok");

                // A fresh instance on the same file can only pass these asserts if the writer's
                // data reached the file, not just the writer's memory.
                PersistenceProvider reader = new PersistenceProvider(file);
                Assert.True(reader.dataExists("save"));
                Assert.Equal("<data level=\"3\"/>", reader.readData("save"));
                Assert.Equal("ok", reader.readData("campaign"));
                Assert.False(reader.dataExists("other"));
                Assert.Null(reader.readData("other"));
            }
            finally
            {
                // Recursive delete removes the folder together with the storage file in it.
                Directory.Delete(folder, true);
            }
        }
    }
}

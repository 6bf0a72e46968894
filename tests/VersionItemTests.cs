/*
 * Xunit tests write small XML version files to temporary paths through WithVersionFile and check
 * how VersionItem parses them.
 */
using System;
using System.IO;
using ScriptEngineInterface;
using Xunit;

namespace ScriptEngineInterface.Tests
{
    public class VersionItemTests
    {
        static void WithVersionFile(string xml, Action<string> test)
        {
            // The finally block deletes the file even when an assertion inside test throws.
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, xml);
                test(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ReadVersionFileGivesVersionsInOrderWithRootCounts()
        {
            WithVersionFile(
                "<root pre=\"3\" post=\"4\" id=\"abc\">" +
                "<version release=\"1.2\" script=\"10.5\"/>" +
                "<version release=\"1.2\" script=\"9\"/>" +
                "<version release=\"1.1\" script=\"20\"/>" +
                "</root>", path =>
            {
                var versions = VersionItem.ReadVersionFile(path);

                Assert.Equal(new[] { new Version(1, 1, 20, 0), new Version(1, 2, 9, 0), new Version(1, 2, 10, 5) },
                    versions.ConvertAll(v => v.Version));
                Assert.All(versions, v => { Assert.Equal(3, v.Pre); Assert.Equal(4, v.Post); });
            });
        }

        [Fact]
        public void ReadVersionFileCheckSumGivesRootId()
        {
            WithVersionFile("<root pre=\"0\" post=\"0\" id=\"F00D-42\"/>",
                path => Assert.Equal("F00D-42", VersionItem.ReadVersionFileCheckSum(path)));
        }

        [Fact]
        public void FileWithoutRootElementGivesNoVersionsAndNoId()
        {
            // The root element is named versions here, so the reader yields no items and an empty
            // id.
            WithVersionFile("<versions pre=\"1\" post=\"2\" id=\"abc\"><version release=\"1.0\" script=\"1\"/></versions>", path =>
            {
                Assert.Empty(VersionItem.ReadVersionFile(path));
                Assert.Equal(string.Empty, VersionItem.ReadVersionFileCheckSum(path));
            });
        }
    }
}

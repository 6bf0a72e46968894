using System;
using System.IO;
using ScriptEngineInterface;
using Xunit;

namespace ScriptEngineInterface.Tests
{
    public class VersionItemTests
    {
        static string WriteVersionFile(string xml)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, xml);
            return path;
        }

        [Fact]
        public void ReadVersionFileGivesVersionsInOrderWithRootCounts()
        {
            string path = WriteVersionFile(
                "<root pre=\"3\" post=\"4\" id=\"abc\">" +
                "<version release=\"1.2\" script=\"10.5\"/>" +
                "<version release=\"1.2\" script=\"9\"/>" +
                "<version release=\"1.1\" script=\"20\"/>" +
                "</root>");
            try
            {
                var versions = VersionItem.ReadVersionFile(path);

                Assert.Equal(new[] { new Version(1, 1, 20, 0), new Version(1, 2, 9, 0), new Version(1, 2, 10, 5) },
                    versions.ConvertAll(v => v.Version));
                Assert.All(versions, v => { Assert.Equal(3, v.Pre); Assert.Equal(4, v.Post); });
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ReadVersionFileCheckSumGivesRootId()
        {
            string path = WriteVersionFile("<root pre=\"0\" post=\"0\" id=\"F00D-42\"/>");
            try
            {
                Assert.Equal("F00D-42", VersionItem.ReadVersionFileCheckSum(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FileWithoutRootElementGivesNoVersionsAndNoId()
        {
            string path = WriteVersionFile("<versions pre=\"1\" post=\"2\" id=\"abc\"><version release=\"1.0\" script=\"1\"/></versions>");
            try
            {
                Assert.Empty(VersionItem.ReadVersionFile(path));
                Assert.Equal(string.Empty, VersionItem.ReadVersionFileCheckSum(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

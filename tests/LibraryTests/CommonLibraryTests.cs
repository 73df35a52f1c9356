/*
 * Checks CommonLibrary's DataUtil helpers for parsing with fallbacks, turning blank values into
 * nulls, building SQL literals and editing XML tags within strings, and SystemLogger's filtering
 * by level. The logger test sets the shared SystemConfig singleton's log folder and saved levels,
 * then inspects the folder tree it writes, sorted by day and level.
 */
using System;
using System.IO;
using CommonLibrary;
using Interface;
using Xunit;

namespace LibraryTests
{
    public class DataUtilTests
    {
        [Fact]
        public void ParseRoundsAndFallsBack()
        {
            // "12.6" rounds up to 13; "99999" exceeds short.MaxValue 32767, so the fallback 7 is
            // returned.
            Assert.Equal((short)13, DataUtil.ParseShort("12.6", 0));
            Assert.Equal((short)7, DataUtil.ParseShort("99999", 7));
            // Without a fallback argument ParseInt gives -1 for unparsable text.
            Assert.Equal(-1, DataUtil.ParseInt("abc"));
            Assert.Equal(5, DataUtil.ParseInt(" ", 5));
            Assert.Equal(2.5, DataUtil.ParseDouble("2.5", 0));
            Assert.Equal(1.5, DataUtil.ParseDouble("x", 1.5));
        }

        [Fact]
        public void EmptyValuesBecomeNullOrDefaults()
        {
            Assert.True(DataUtil.IsEmpty("  "));
            Assert.False(DataUtil.IsEmpty(" a "));
            // Whitespace-only input becomes DBNull; other input is trimmed.
            Assert.Equal(DBNull.Value, DataUtil.DbValueSave(" "));
            Assert.Equal("a", DataUtil.DbValueSave(" a "));
            Assert.Equal("NULL", DataUtil.DbValueSaveSingleNull(""));
        }

        [Fact]
        public void SqlValuesAreQuotedAndEscaped()
        {
            // The value is trimmed, quoted and its single quote doubled; empty becomes bare NULL,
            // while null with a fallback quotes the fallback.
            Assert.Equal("name = 'O''Brien'", DataUtil.RepSQL("name = @n", "@n", " O'Brien "));
            Assert.Equal("name = NULL", DataUtil.RepSQL("name = @n", "@n", ""));
            Assert.Equal("name = '-'", DataUtil.RepSQLNul("name = @n", "@n", null, "-"));
            // Both '/' and ':' become '_'.
            Assert.Equal("a_b_c", DataUtil.EstrPath("a/b:c"));
        }

        [Fact]
        public void XmlTagsAreFoundAndFilled()
        {
            string xml = "<r><a>old</a><b/></r>";
            // A self-closing tag counts as present and is expanded when filled, as the result
            // below shows.
            Assert.True(DataUtil.ExistFlag(ref xml, "b"));
            Assert.False(DataUtil.ExistFlag(ref xml, "c"));
            DataUtil.RepFlag(ref xml, "a", "new");
            DataUtil.RepFlag(ref xml, "b", "x");
            Assert.Equal("<r><a>new</a><b>x</b></r>", xml);
            // The new element goes right after the closing tag of a.
            DataUtil.InsertFlagAfter(ref xml, "a", "c", "1");
            Assert.Equal("<r><a>new</a><c>1</c><b>x</b></r>", xml);
        }
    }

    public class SystemLoggerTests
    {
        [Fact]
        public void WritesOnlySavedLevels()
        {
            string dir = Path.Combine(Path.GetTempPath(), "logtest" + Guid.NewGuid().ToString("N"));
            SystemConfig.Instance.LogFilePath = dir;
            // With saved levels "34", a Debug entry writes nothing and an Error entry writes one
            // file.
            SystemConfig.Instance.SavedLevels = "34";

            SystemLogger.Write(LogType.Debug, "not saved", "t");
            SystemLogger.Write(LogType.Error, "saved", "t");

            // Entries go to <LogFilePath>\UILog\<yyyyMMdd>\<level>.
            string day = Path.Combine(dir, "UILog", DateTime.Now.ToString("yyyyMMdd"));
            Assert.False(Directory.Exists(Path.Combine(day, "Debug")));
            string[] files = Directory.GetFiles(Path.Combine(day, "Error"));
            Assert.Contains("Content       : saved", File.ReadAllText(Assert.Single(files)));
        }
    }
}

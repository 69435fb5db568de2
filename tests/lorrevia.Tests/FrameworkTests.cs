/*
 * Checks the shared library's helpers in isolation: credential encoding, the AWS endpoint table
 * from AWSEnvironments.ini or the built-in regions, cost records, UTCDateTime formats, the CSV and
 * BSTRX field lists, EXEArguments parsing, and INIFile reading and saving. Some of these hold
 * static state, namely the cached endpoint tables and EXEArguments.CommandLineArguments. The tests
 * that change such state restore it in a finally block so later tests see the default. INI files
 * are written into TestEnvironment.Folder before the code that reads them runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using lorrevia.com.AWS.Common;
using lorrevia.com.BCL.DB;
using lorrevia.com.Bridge.Common;
using Xunit;

namespace lorrevia.Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void AWSCredential_StringGivesBothKeysBack()
        {
            // The secret holds a slash, a plus and a tab to show they survive the encoded text.
            string text = new AWSCredential("AKIAEXAMPLE", "se/cr+et\tkey").CredentialString;
            AWSCredential credential = new AWSCredential(text);
            Assert.Equal("AKIAEXAMPLE", credential.AccessKey);
            Assert.Equal("se/cr+et\tkey", credential.SecretAccessKey);
            // Encoding the same keys twice gives different text, so comparisons must go through
            // the decoded keys, not the string.
            Assert.NotEqual(text, new AWSCredential("AKIAEXAMPLE", "se/cr+et\tkey").CredentialString);

            // A 36-byte payload run through CryptoP1 and Base64 is refused with UserException.
            string tooShort = Convert.ToBase64String(new CryptoP1("<ENCODE_KEY_PLACEHOLDER>", "<ENCODE_KEY_PLACEHOLDER>", true).Encode(new byte[36]));
            Assert.Throws<UserException>(() => new AWSCredential(tooShort));
        }

        [Fact]
        public void AWSEndpoint_FromINIAndBuiltIn()
        {
            try
            {
                // Each Endpoints line is a display name, a system name and an optional flag. The
                // comment line is ignored, False keeps a region out of the S3 standard list, and a
                // missing flag leaves it in.
                TestEnvironment.WriteINI("AWSEnvironments.ini", "; regions", "Endpoints=Zeta Region,zz-east-1,False", "Endpoints=Alpha Region,aa-west-1");
                doResetEndpoints();
                // The table comes back sorted by system name, not in file order.
                Assert.Equal(new[] { "aa-west-1", "zz-east-1" }, Array.ConvertAll(AWSEndpoint.AWSEndpoints, x => x.SystemName));
                Assert.Equal("aa-west-1", Assert.Single(AWSEndpoint.AWSEndpoints_S3Standard).SystemName);
                // Lookup ignores case, and the S3 endpoint is s3- followed by the region and
                // .amazonaws.com.
                Assert.Equal("s3-aa-west-1.amazonaws.com", AWSEndpoint.GetAWSEndpoint("AA-WEST-1").S3Endpoint);
                Assert.Equal("Zeta Region", AWSEndpoint.GetAWSRegionDisplayName("zz-east-1"));
                // An unknown region returns its own system name as the display name.
                Assert.Equal("xx-none-1", AWSEndpoint.GetAWSRegionDisplayName("xx-none-1"));

                TestEnvironment.DeleteINI("AWSEnvironments.ini");
                doResetEndpoints();
                // Without the INI, the built-in table of 18 regions applies, and ap-northeast-3 is
                // left out of the S3 standard list.
                Assert.Equal(18, AWSEndpoint.AWSEndpoints.Length);
                Assert.Equal("Asia Pacific (Tokyo)", AWSEndpoint.GetAWSRegionDisplayName(AWSEndpoint.SystemName_Tokyo));
                Assert.DoesNotContain(AWSEndpoint.AWSEndpoints_S3Standard, x => x.SystemName == "ap-northeast-3");
            }
            finally
            {
                // Deleting and resetting again here leaves the built-in table cached for other
                // tests even when an assertion fails.
                TestEnvironment.DeleteINI("AWSEnvironments.ini");
                doResetEndpoints();
            }
        }

        private static void doResetEndpoints()
        {
            // The INI cache and both endpoint arrays are reset together, so the next access
            // rebuilds all of them from the current file.
            TestEnvironment.ResetStatic(typeof(INIAWSEnvironments), "s_INIAWSEnvironments");
            TestEnvironment.ResetStatic(typeof(AWSEndpoint), "s_AWSEndpoints");
            TestEnvironment.ResetStatic(typeof(AWSEndpoint), "s_AWSEndpoints_S3Standard");
        }

        [Fact]
        public void CostRecords_EncodeStringRoundTripAndPersonName()
        {
            CostMove move = new CostMove { DepartmentName = "Sales\tEast", DestinationNumber = "012", CostCenterNumber = "C\\9", Disable = true };
            // EncodeString keeps the tab and backslash inside fields, and Same also compares the
            // Disable flag, so a flag mismatch alone returns false.
            CostMove moveBack = new CostMove(move.EncodeString);
            Assert.True(moveBack.Same(true, "Sales\tEast", "012", "C\\9"));
            Assert.False(moveBack.Same(false, "Sales\tEast", "012", "C\\9"));

            CostPerson person = new CostPerson { DepartmentName = "Sales", PersonName = "Tanaka", MailAddr = "t@example.com" };
            Assert.True(new CostPerson(person.EncodeString).Same("Sales", "Tanaka", "t@example.com"));
            Assert.Equal("(Sales)Tanaka", person.EditPersonName());
            // The static EditPersonName trims spaces and full-width parentheses around the
            // department before wrapping it in ASCII ones. An empty department gives the bare
            // name.
            Assert.Equal("(Sales)Tanaka", CostPerson.EditPersonName(" （Sales） ", "Tanaka "));
            Assert.Equal("Tanaka", CostPerson.EditPersonName("", "Tanaka"));
        }

        [Fact]
        public void UTCDateTime_Formats()
        {
            // Seventeen digits are year, month, day, hour, minute, second and milliseconds, with a
            // leap day as the example. SaveDate keeps only the first eight digits.
            UTCDateTime time = new UTCDateTime("20240229235959123");
            Assert.Equal(new DateTime(2024, 2, 29, 23, 59, 59, 123), time.DateTime);
            Assert.Equal("20240229235959123", time.SaveDateTimeWithMillisec);
            Assert.Equal("20240229", time.SaveDate);
            Assert.Equal("2024/02/29 23:59:59", time.ToDisplayDateTime(false));

            DateTime local = new DateTime(2024, 3, 1, 9, 30, 0, DateTimeKind.Local);
            // With true, the digits are local time converted to UTC; with false, an eight-digit
            // date alone is accepted.
            Assert.Equal(local.ToUniversalTime(), new UTCDateTime("20240301093000000", true).DateTime);
            Assert.Equal(new DateTime(2024, 3, 1), new UTCDateTime("20240301", false).DateTime);

            UTCDateTime parsed;
            // TryParse rejects a day the month lacks and a seven-digit text and sets its out value
            // to null; the constructor throws FormatException on separators.
            Assert.True(UTCDateTime.TryParse("20240301", true, out parsed));
            Assert.False(UTCDateTime.TryParse("20240230", true, out parsed));
            Assert.False(UTCDateTime.TryParse("2024030", true, out parsed));
            Assert.Null(parsed);
            Assert.Throws<FormatException>(() => new UTCDateTime("2024-03-01"));
        }

        [Fact]
        public void CSV_RoundTripWithQuotesAndSeparators()
        {
            CSV csv = new CSV(5);
            csv[0] = "plain";
            csv[1] = "a,b";
            csv[2] = "say \"hi\"";
            csv[3] = " padded ";
            csv[4] = null;
            // Writing Plain and reading AllLine brings back commas, doubled quotes and edge spaces
            // intact, and the null field as empty.
            CSV back = new CSV(csv.Plain, CSV.StringStyle.AllLine);
            Assert.Equal(new[] { "plain", "a,b", "say \"hi\"", " padded ", "" }, back.Items);

            // Plain reading trims each field while AllLine keeps the spaces, and an empty line
            // yields no fields at all.
            Assert.Equal(new[] { "03", "05", "21" }, new CSV(" 03 , 05,21 ", CSV.StringStyle.Plain).Items);
            Assert.Equal(new[] { " 03 ", " 05" }, new CSV(" 03 , 05", CSV.StringStyle.AllLine).Items);
            Assert.Empty(new CSV("", CSV.StringStyle.Plain).Items);
        }

        [Fact]
        public void BSTRX_RoundTripWithSeparatorsInside()
        {
            BSTRX bstr = new BSTRX(4);
            bstr[0] = "tab\there";
            bstr[1] = "back\\slash\\t";
            bstr[2] = "";
            bstr[3] = "日本語,\"x\"";
            // Both encodings must restore tabs, a literal backslash-t, an empty field, and
            // non-ASCII text with a comma and quotes.
            foreach (BSTRX back in new[] { new BSTRX(bstr.Plain, BSTRX.StringStyle.Plain), new BSTRX(bstr.Base64Extension, BSTRX.StringStyle.Base64Extension) })
            {
                Assert.Equal("tab\there", back[0]);
                Assert.Equal("back\\slash\\t", back[1]);
                Assert.Equal("", back[2]);
                Assert.Equal("日本語,\"x\"", back[3]);
            }
        }

        [Fact]
        public void EXEArguments_DefaultsAndErrors()
        {
            Dictionary<string, string> defaults = new Dictionary<string, string> { { "-o", "OWNER1" }, { "-cf", null }, { "-y", "2025" } };
            try
            {
                // Option names match regardless of case, so -Y fills the -y default, and a value
                // containing a space stays one argument.
                EXEArguments.CommandLineArguments = new[] { "-Y", "2030", "-cf", "a b.csv" };
                EXEArguments arguments = new EXEArguments(defaults);
                Assert.Equal("OWNER1", arguments["-o"]);
                Assert.Equal("2030", arguments["-y"]);
                Assert.Equal("a b.csv", arguments["-cf"]);

                EXEArguments.CommandLineArguments = new string[0];
                // This constructor takes names and defaults as parallel arrays, and an absent
                // option with a null default reads as null.
                Assert.Null(new EXEArguments(new[] { "-n", "-uk" }, new[] { null, "False" })["-n"]);

                EXEArguments.CommandLineArguments = new[] { "-x", "1" };
                // An option missing from the defaults raises EXEArgumentsErrorException naming it,
                // and so does an option given without a value.
                Assert.Contains("-x", Assert.Throws<EXEArgumentsErrorException>(() => new EXEArguments(defaults)).Message);
                EXEArguments.CommandLineArguments = new[] { "-o" };
                Assert.Throws<EXEArgumentsErrorException>(() => new EXEArguments(defaults));
            }
            finally
            {
                EXEArguments.CommandLineArguments = new string[0];
            }
        }

        [Fact]
        public void INIFile_SingleValuesListsAndSave()
        {
            TestEnvironment.WriteINI("Test.ini", "; comment", "Count=12", "Bad=x", "Name = Tokyo ", "List=a", "List=b");
            INIFile ini = new INIFile(TestEnvironment.Folder, "Test.ini", false, false);
            // GetIntSingleValue returns its argument both for a non-numeric value and for a
            // missing key.
            Assert.Equal(12, ini["Count"].GetIntSingleValue(5));
            Assert.Equal(5, ini["Bad"].GetIntSingleValue(5));
            Assert.Equal(5, ini["Missing"].GetIntSingleValue(5));
            Assert.Equal("Tokyo", ini["Name"].GetStringSingleValue("x"));
            Assert.Equal("x", ini["Missing"].GetStringSingleValue("x"));
            // A repeated key collects its values in file order, and a missing key gives an empty
            // array rather than null.
            Assert.Equal(new[] { "a", "b" }, ini["List"].Params);
            Assert.Empty(ini["Missing"].Params);

            ini["Count"].SetIntSingleValue(13);
            ini["List"].Params = new[] { "c" };
            ini["New"].Params = new[] { "1", "2" };
            // Save keeps the comment and line order, rewrites changed keys in place, drops the
            // spaces around =, and appends new keys one line per value.
            ini.Save("TEST");
            Assert.Equal(new[] { "; comment", "Count=13", "Bad=x", "Name=Tokyo", "List=c", "New=1", "New=2" },
                File.ReadAllLines(Path.Combine(TestEnvironment.Folder, "Test.ini")));
            Assert.Throws<FileNotFoundException>(() => new INIFile(TestEnvironment.Folder, "None.ini", true, false));
        }
    }
}

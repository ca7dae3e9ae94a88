/*
 * Unit checks for the shared model types, with no service involved. They cover DataKey equality,
 * hashing and text; AttributesManager typed reads and their fallbacks; OperationResult and
 * ExpressionParseResult messages and success rules; the native string and VARIANT conversions; and
 * the XML round trip of SqlCreateDbInfo.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using JalvaVik;
using LanmeRia;
using Xunit;

namespace Dravarex.Tests
{
    public class ModelTests
    {
        [Fact]
        public void DataKeyEqualityHashAndText()
        {
            DataKey a = new DataKey("Db1", "Notes", "7");
            DataKey b = new DataKey("Db1", "Notes", "7");
            Assert.True(a.Equals(b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            // Database ids compare case-sensitively, so Db1 and db1 give different keys.
            Assert.False(a.Equals(new DataKey("db1", "Notes", "7")));
            Assert.True(a.op_Inequality(null));
            Assert.Equal("DB: Db1; TBL: Notes; KEY: 7; ", a.ToString());
            // Parts that are null are left out of the text, which leaves only the table part.
            Assert.Equal("TBL: Notes; ", new DataKey(null, "Notes", null).ToString());
        }

        [Fact]
        public void AttributesManagerTypedReadsAndFallbacks()
        {
            AttributesManager attributes = new AttributesManager();
            attributes.SetAttribute("Count", 5);
            attributes.SetAttribute("Wide", 5L);
            attributes.SetAttribute("Flag", "yes");
            attributes.SetAttribute("Empty", null);

            Assert.Equal(5, attributes.GetInt32Attribute("COUNT", 1));
            // Fallbacks depend on the case. A stored value of another type, such as this long,
            // reads as 0. A stored null or a missing name gives the fallback. Names match ignoring
            // case, as COUNT shows.
            Assert.Equal(0, attributes.GetInt32Attribute("Wide", 1));
            Assert.Equal(1, attributes.GetInt32Attribute("Empty", 1));
            Assert.Equal(9, attributes.GetInt32Attribute("Missing", 9));
            Assert.Equal("5", attributes.GetStringAttribute("Count", "d"));
            Assert.Equal(string.Empty, attributes.GetStringAttribute("Empty", "d"));
            // A string that is not a boolean reads as false, not as the fallback true.
            Assert.False(attributes.GetBooleanAttribute("Flag", true));
            Assert.True(attributes.GetBooleanAttribute("Missing", true));
            // GetAttribute returns a stored null as null instead of the default.
            Assert.Null(attributes.GetAttribute("Empty", "d"));

            attributes.RemoveAttribute("count");
            Assert.DoesNotContain("Count", attributes.AttributeNames);
        }

        [Fact]
        public void OperationResultMessages()
        {
            OperationResult listed = new OperationResult((int)OperationResultCodes.SqlLoginFailed, "user sa");
            Assert.True(listed.Failed);
            Assert.Equal("Login to SQL server failed.", listed.Message);
            Assert.Equal("Login to SQL server failed.\nuser sa", listed.ToString());

            OperationResult unlisted = new OperationResult(unchecked((int)0x80070057));
            // A code with no listed message takes the message of the matching .NET exception. For
            // E_INVALIDARG that is ArgumentException's message, and with no details ToString is
            // just the message.
            Assert.Equal(new ArgumentException().Message, unlisted.Message);
            Assert.Equal(unlisted.Message, unlisted.ToString());

            OperationResult success = 0;
            Assert.True(success.Succeeded);
            Assert.Equal("Success", success.Message);
        }

        [Fact]
        public void ExpressionParseResultSuccessRuleAndNames()
        {
            Assert.True(new ExpressionParseResult(0).Succeeded);
            // A positive code such as 1 counts as a failure, not only negative ones.
            Assert.True(new ExpressionParseResult(1).Failed);
            Assert.Equal("ErrorNoEndToken", new ExpressionParseResult(-3).ToString());
            // A code with no enum member prints as its number.
            Assert.Equal("-99", new ExpressionParseResult(-99).ToString());
        }

        [Fact]
        public unsafe void ConvertStringsAndVariants()
        {
            ushort* text = LanmeRia.Convert.LPWSTRFromString("Pump 1");
            Assert.Equal("Pump 1", LanmeRia.Convert.StringFromLPWSTR(text));
            // The native string is released with FreeLPWSTRFromString.
            LanmeRia.Convert.FreeLPWSTRFromString(text);

            tagVARIANT variant;
            LanmeRia.Convert.NativeVariantFromObject(42, &variant);
            Assert.Equal(42, LanmeRia.Convert.ObjectFromNativeVariant(&variant));
            LanmeRia.Convert.NativeVariantFromObject("Tank", &variant);
            Assert.Equal("Tank", LanmeRia.Convert.ObjectFromNativeVariant(&variant));
        }

        [Fact]
        public void SqlCreateDbInfoKeepsGrowthModesThroughXml()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SqlCreateDbInfo));
            StringWriter xml = new StringWriter();
            serializer.Serialize(xml, new SqlCreateDbInfo { databaseGrowthMode = FileGrowthMode.Percentage, logFileGrowthMode = FileGrowthMode.Percentage });
            SqlCreateDbInfo read = (SqlCreateDbInfo)serializer.Deserialize(new StringReader(xml.ToString()));
            Assert.Equal(FileGrowthMode.Percentage, read.databaseGrowthMode);
            Assert.Equal(FileGrowthMode.Percentage, read.logFileGrowthMode);
        }
    }
}

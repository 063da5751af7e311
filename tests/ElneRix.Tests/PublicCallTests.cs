/*
 * Checks helper methods of the plugin that need no CRM server. The results are compared with fixed
 * values or with values computed in the test itself. These cover query-string joining, channel
 * names, the millisecond timestamp, the interface-parameter fallback and RSA encryption.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ElneRix.Bussiness;
using ElneRix.Data;
using ElneRix.DBProc;
using ElneRix.InnerData;
using ElneRix.Utils;
using Xunit;

namespace ElneRix.Tests
{
    /// <summary>
    /// 公共调用：拼接串、渠道名、时间戳、接口参数、RSA加密
    /// </summary>
    public class PublicCallTests
    {
        [Fact]
        public void CreateLinkStringJoinsSortedNonEmptyPairs()
        {
            // The keys are inserted out of order and one value is empty. The expected
            // "a=1&b=2&c=3" shows that pairs follow the dictionary's key order and that the pair
            // with the empty value is dropped.
            SortedDictionary<string, string> dic = new SortedDictionary<string, string>();
            dic["b"] = "2";
            dic["empty"] = "";
            dic["a"] = "1";
            dic["c"] = "3";
            Assert.Equal("a=1&b=2&c=3", WebUtils.CreateLinkString(dic));
        }

        [Fact]
        public void GetChannelTypeGivesEachChannelItsName()
        {
            Assert.Equal("WECHAT", CommonData.GetChannelType(ChannelType.CT_WX));
            Assert.Equal("ALIPAY", CommonData.GetChannelType(ChannelType.CT_ZFB));
            Assert.Equal("YLEWM", CommonData.GetChannelType(ChannelType.CT_YLEWM));
            Assert.Equal("BANK", CommonData.GetChannelType(ChannelType.CT_BANK));
            Assert.Equal("OTHER", CommonData.GetChannelType(ChannelType.CT_OTHERS));
            // A value outside the defined channels, here 9, gives an empty string.
            Assert.Equal("", CommonData.GetChannelType((ChannelType)9));
        }

        [Fact]
        public void GetTimeStampIsUnixMilliseconds()
        {
            // The stamp must lie between a time read before the call and one read after it, with 1
            // ms of slack, which ties it to UTC Unix milliseconds.
            long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            long stamp = long.Parse(PosBussiness.GetTimeStamp());
            Assert.InRange(stamp, before, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 1);
        }

        [Fact]
        public void GetInterfaceParamWithNothingCachedGivesTestParameters()
        {
            InterfaceParam res;
            string msg;
            // With nothing in the cache, the lookup still returns true and gives the fixed test
            // parameters: Id 1001, the test URL and a placeholder app key.
            Assert.True(PosDBProc.GetInterfaceParam("", "0001", "001", out res, out msg));
            Assert.Equal(1001, res.Id);
            Assert.Equal("https://crm-test.example:9302", res.Url);
            Assert.Equal("YOUR_APPKEY", res.Appkey);
        }

        [Fact]
        public void RSAEncryptIsDecryptedByThePrivateKey()
        {
            using (RSA rsa = RSA.Create(2048))
            {
                string keyFile = Path.GetTempFileName();
                // Only the Base64 modulus of a 2048-bit key is written to the file, so RSAEncrypt
                // has to build its public key from the modulus alone.
                File.WriteAllText(keyFile, Convert.ToBase64String(rsa.ExportParameters(false).Modulus));
                string encrypted = PosBussiness.RSAEncrypt(keyFile, "卡号6001");
                // Decrypting with PKCS#1 v1.5 padding and decoding the result as UTF-8 recovers
                // the text, which shows the encryption uses that padding and the UTF-8 bytes of
                // the text.
                byte[] plain = rsa.Decrypt(Convert.FromBase64String(encrypted), RSAEncryptionPadding.Pkcs1);
                Assert.Equal("卡号6001", Encoding.UTF8.GetString(plain));
            }
        }
    }
}

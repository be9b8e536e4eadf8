// Stand-in for the outside BlowFishCS library that webAPIProcess calls (doCiper/decrypt).
// It is not that library: it hands the cipher to BouncyCastle's BlowfishEngine in ECB mode.
// No padding of its own: webAPIProcess pads to the 8-byte block itself.
using System;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace BlowFishCS
{
    public class BlowFish
    {
        private readonly byte[] key;

        public BlowFish(string key)
        {
            this.key = Encoding.UTF8.GetBytes(key);
        }

        public byte[] Encrypt_ECB(byte[] data)
        {
            return Run(true, data);
        }

        public byte[] Decrypt_ECB(byte[] data)
        {
            return Run(false, data);
        }

        private byte[] Run(bool encrypt, byte[] data)
        {
            var engine = new BlowfishEngine();
            engine.Init(encrypt, new KeyParameter(key));
            var output = new byte[data.Length];
            for (int offset = 0; offset + 8 <= data.Length; offset += 8)
            {
                engine.ProcessBlock(data, offset, output, offset);
            }
            return output;
        }
    }
}

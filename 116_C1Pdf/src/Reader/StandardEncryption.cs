namespace C1.Pdf.Reader
{
    using System;
    using System.Collections.Generic;
    using C1.Zip;

    /// <summary>
    /// Object used to handle standard PDF encryption scheme.
    /// </summary>
    internal class StandardEncryption : Encrypt
    {
        /// <summary>
        /// Calculates general encryption key.
        /// </summary>
        /// <param name="userPassword"></param>
        /// <param name="firstDocIdValue"></param>
        /// <param name="keyBitLength"></param>
        /// <param name="revision"></param>
        /// <param name="oValue"></param>
        /// <param name="pValue"></param>
        /// <param name="encryptMetadata"></param>
        /// <returns></returns>
        private byte[] calculateGeneralEncryptionKey(byte[] userPassword, byte[] firstDocIdValue, int keyBitLength, int revision, byte[] oValue, int pValue, bool encryptMetadata)
        {
            List<byte> toMd5 = new List<byte>();

            byte[] buffer = PadPassword(userPassword);
            toMd5.AddRange(buffer);
            toMd5.AddRange(oValue);
            // P is appended low byte first, so for example -4 becomes FC FF FF FF.
            toMd5.Add((byte)(pValue & unchecked((int)0x000000ff)));
            toMd5.Add((byte)((pValue >> 8) & unchecked((int)0x000000ff)));
            toMd5.Add((byte)((pValue >> 16) & unchecked((int)0x000000ff)));
            toMd5.Add((byte)((pValue >> 24) & unchecked((int)0x000000ff)));

            // A missing document ID is skipped rather than hashed as empty bytes.
            if (firstDocIdValue != null)
            {
                toMd5.AddRange(firstDocIdValue);
            }

            if (revision >= 4)
            {
                // For revision 4 and later, unencrypted metadata adds four 0xFF bytes to the hash
                // input.
                if (!encryptMetadata)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        toMd5.Add(0xFF);
                    }
                }
            }

            MD5Managed hash = new MD5Managed();

            hash.ComputeHash(toMd5.ToArray());

            byte[] actualHash = hash.Hash;

            // Revision 2 always uses a 5-byte key. Otherwise keyBitLength / 8 is used, e.g. 128
            // bits gives 16 bytes. It must not exceed 16, the MD5 digest size.
            int size = revision == 2 ? 5 : keyBitLength / 8;//for revision = 2 it's 40 bit 'key length' by default
            byte[] result = new byte[size];
            byte[] toRC4 = new byte[size];
            Array.Copy(actualHash, 0, toRC4, 0, result.Length);

            if (revision >= 3)
            {
                hash.Initialize();
                // Each of the 50 rounds hashes only the first size bytes of the previous digest,
                // not the whole 16 bytes.
                for (int i = 0; i < 50; i++)
                {
                    Array.Copy(hash.ComputeHash(toRC4), 0, toRC4, 0, result.Length);
                    hash.Initialize();
                }
            }
            Array.Copy(toRC4, 0, result, 0, result.Length);
            return result;
        }

        /// <summary>
        /// Gets the initial owner password key bytes converted to RC4.
        /// </summary>
        /// <param name="ownerPassword"></param>
        /// <param name="keyBitLength"></param>
        /// <param name="revision"></param>
        /// <returns></returns>
        private byte[] getInitialOwnerPasswordKeyBytes(byte[] ownerPassword, int keyBitLength, int revision)
        {
            MD5Managed md5 = new MD5Managed();

            md5.ComputeHash(PadPassword(ownerPassword));

            // For revision 3 and later the digest is hashed again 50 times before the key is cut
            // from it.
            if (revision >= 3)
            {
                md5.Initialize();
                for (int i = 0; i < 50; i++)
                {
                    md5.ComputeHash(md5.Hash);
                }
            }
            // The owner key length follows keyBitLength even for revision 2, so callers must pass
            // 40 bits there.
            byte[] result = new byte[keyBitLength / 8];
            Array.Copy(md5.Hash, 0, result, 0, result.Length);

            return result;
        }

        /// <summary>
        /// Calculates the O value based on user and owner password.
        /// </summary>
        /// <param name="ownerPassword"></param>
        /// <param name="userPassword"></param>
        /// <param name="keyBitLength"></param>
        /// <param name="revision"></param>
        /// <returns></returns>
        private byte[] calculuateOValue(byte[] ownerPassword, byte[] userPassword, int keyBitLength, int revision)
        {
            byte[] initialKey = getInitialOwnerPasswordKeyBytes(ownerPassword, keyBitLength, revision);

            byte[] paddedUserPassword = new byte[32];
            Array.Copy(PadPassword(userPassword), 0, paddedUserPassword, 0, paddedUserPassword.Length);

            RC4(ref paddedUserPassword, initialKey);

            if (revision >= 3)
            {
                byte[] key = new byte[initialKey.Length];
                Array.Copy(paddedUserPassword, 0, key, 0, key.Length);
                // Round i uses the base key with each byte XORed by i, for i = 0 through 19.
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < initialKey.Length; j++)
                    {
                        key[j] = (byte)(initialKey[j] ^ i);
                    }
                    RC4(ref paddedUserPassword, key);
                }
            }

            return paddedUserPassword;
        }

        /// <summary>
        /// Method to check if a password is an owner password.
        /// </summary>
        /// <param name="ownerPassword"></param>
        /// <param name="firstDocIdValue"></param>
        /// <param name="keyBitLength"></param>
        /// <param name="revision"></param>
        /// <param name="oValue"></param>
        /// <param name="uValue"></param>
        /// <param name="pValue"></param>
        /// <param name="encryptMetadata"></param>
        /// <returns><c>OwnerPassword</c> object with property IsPassword set appropriately.
        /// If it's true, then Value will be a byte array which is the User password to be used to open the document.</returns>
        public OwnerPassword CheckOwnerPassword(byte[] ownerPassword, byte[] firstDocIdValue, int keyBitLength, int revision, byte[] oValue, byte[] uValue, int pValue, bool encryptMetadata)
        {
            byte[] initialKey = getInitialOwnerPasswordKeyBytes(ownerPassword, keyBitLength, revision);

            byte[] userPassword;
            // O is decrypted by running the encryption rounds of calculuateOValue in reverse
            // order, 19 down to 0. This recovers the padded user password.
            if (revision == 2)
            {
                userPassword = new byte[32];
                Array.Copy(oValue, 0, userPassword, 0, userPassword.Length);
                RC4(ref userPassword, initialKey);
            }
            else if (revision >= 3)
            {
                userPassword = new byte[32];
                Array.Copy(oValue, 0, userPassword, 0, userPassword.Length);
                byte[] key = new byte[initialKey.Length];
                for (int i = 19; i >= 0; i--)
                {
                    for (int j = 0; j < initialKey.Length; j++)
                    {
                        key[j] = (byte)(initialKey[j] ^ i);
                    }
                    RC4(ref userPassword, key);
                }
            }
            else
            {

                // Only revisions 2 and above are handled; anything lower is rejected here.
                throw new PdfPasswordException("Unsupported revision: " + revision.ToString());
            }

            // The owner password is valid exactly when the user password recovered from O passes
            // the user check.
            UserPassword checkUser = CheckUserPassword(userPassword, firstDocIdValue, keyBitLength, revision, oValue, uValue, pValue, encryptMetadata);

            return new OwnerPassword()
            {
                Value = userPassword,
                IsPassword = checkUser.IsPassword
            };
        }

        /// <summary>
        /// Calculates U value based on general encryption key.
        /// </summary>
        /// <param name="generalKey"></param>
        /// <param name="firstDocIdValue"></param>
        /// <param name="revision"></param>
        /// <returns></returns>
        private byte[] calculateUValue(byte[] generalKey, byte[] firstDocIdValue, int revision)
        {
            if (revision == 2)
            {
                byte[] result = new byte[Padding.Length];
                Array.Copy(Padding, 0, result, 0, result.Length);
                RC4(ref result, generalKey);

                return result;
            }
            else if (revision >= 3)
            {
                byte[] result = new byte[32];
                MD5Managed hash = new MD5Managed();
                hash.Initialize();
                // The 32-byte padding table is hashed, then the document ID is appended as the
                // final block.
                hash.TransformBlock(Padding, 0, Padding.Length, Padding, 0);
                // With no document ID the hash is never finalized. Reading Hash at that point
                // relies on MD5Managed's behaviour.
                if (firstDocIdValue != null)
                {
                    hash.TransformFinalBlock(firstDocIdValue, 0, firstDocIdValue.Length);
                }
                byte[] md5 = hash.Hash;
                hash.Initialize();
                Array.Copy(md5, 0, result, 0, 16);

                //reserve space to store 16 bytes
                for (int i = 16; i < 32; i++)
                {
                    result[i] = 0;
                }

                byte[] key = new byte[generalKey.Length];
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < generalKey.Length; j++)
                    {
                        key[j] = (byte)(generalKey[j] ^ i);
                    }

                    RC4(ref result, key);
                }


                return result;
            }
            throw new PdfPasswordException("Unsupported standard security handler revision " + revision.ToString());
        }

        /// <summary>
        /// Method to check if a password is a user password.
        /// </summary>
        /// <param name="userPassword"></param>
        /// <param name="firstDocIdValue"></param>
        /// <param name="keyBitLength"></param>
        /// <param name="revision"></param>
        /// <param name="oValue"></param>
        /// <param name="uValue"></param>
        /// <param name="pValue"></param>
        /// <param name="encryptMetadata"></param>
        /// <returns><c>UserPassword</c> object with IsPassword property set appropriately.
        /// If it's set to true, then the Value will contain the padded user password.</returns>
        public UserPassword CheckUserPassword(byte[] userPassword, byte[] firstDocIdValue, int keyBitLength, int revision, byte[] oValue, byte[] uValue, int pValue, bool encryptMetadata)
        {
            byte[] generalKey = calculateGeneralEncryptionKey(userPassword, firstDocIdValue, keyBitLength, revision, oValue, pValue, encryptMetadata);

            byte[] checkUValue = calculateUValue(generalKey, firstDocIdValue, revision);

            // The computed U is always 32 bytes long, so a U entry of any other length raises an
            // exception instead of reporting a wrong password.
            if (uValue.Length != checkUValue.Length)
            {
                throw new PdfPasswordException("Improper U entry length; expected 32, is " + uValue.Length.ToString());
            }

            // Revision 3 and later compare only 16 bytes, because the second half of U is
            // arbitrary.
            var length = revision == 2 ? 32 : 16;

            for (int i = 0; i < length; i++)
            {
                if (uValue[i] != checkUValue[i])
                {
                    return new UserPassword()
                    {
                        Value = null,
                        IsPassword = false
                    };
                }
            }

            // On success the password is returned padded to 32 bytes, not as the caller passed it.
            byte[] finalPassword = PadPassword(userPassword);

            return new UserPassword()
            {
                Value = finalPassword,
                IsPassword = true
            };
        }

        /// <summary>
        /// Implementation of RC4 algorithm.
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="key"></param>
        private void RC4(ref byte[] bytes, byte[] key)
        {
            // The key must not be empty, or the modulo below divides by zero. The data is
            // encrypted in place, and since RC4 is symmetric the same call also decrypts.
            byte[] s = new byte[256];
            byte[] k = new byte[256];
            byte temp;
            int i, j;

            for (i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
                // The key is repeated to fill 256 bytes; a 5-byte key repeats 51 times plus one
                // byte.
                k[i] = key[i % key.GetLength(0)];
            }

            j = 0;
            for (i = 0; i < 256; i++)
            {
                // The KSA uses values 0..255, so % 256 keeps j in range.
                j = (j + s[i] + k[i]) % 256;
                temp = s[i];
                s[i] = s[j];
                s[j] = temp;
            }

            i = j = 0;
            for (int x = 0; x < bytes.GetLength(0); x++)
            {
                i = (i + 1) % 256;
                j = (j + s[i]) % 256;
                temp = s[i];
                s[i] = s[j];
                s[j] = temp;
                int t = (s[i] + s[j]) % 256;
                bytes[x] ^= s[t];
            }
        }
    }
}

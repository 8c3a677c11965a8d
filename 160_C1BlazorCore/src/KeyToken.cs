namespace C1.Blazor.Core
{
    /// <summary>
    /// ControlPublicKey is the full public key in hexadecimal, the form InternalsVisibleTo expects
    /// after PublicKey=. It must match the key that signs the friend assembly.
    /// </summary>
    internal class KeyToken
    {
        #region IMPORTANT
        // Each assemblies is now signed with their corresponding public/private key so we can sign an assembly and use [InternalsVisibleTo] as a friend assembly.
        // If you are signing an assembly on your own, make sure to change this key token.
        // For more information, see https://docs.microsoft.com/en-us/dotnet/standard/assembly/friend?redirectedfrom=MSDN.
        #endregion
        internal const string ControlPublicKey = "00240000048000009400000006020000002400005253413100040000010001008d96741caca9613ec79162f860bf8923220f13c3746f9af626c46ba5c6c21222f9433ba0859cfe3254a644d073f4c6849bdf143fdf39ecfbb4ea211bd1ed795fae1fd97af520a9cfc95a936d5c62fc6e81d8bde6959bca95aa2c617e42cf1c7b7e25dce35ac26925d778225fa5df225ae0353871718c0bd74e05bbb0cc3ac7c5";
    }
}

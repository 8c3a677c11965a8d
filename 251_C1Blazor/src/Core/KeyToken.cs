/*
 * Holds one internal string constant, a long hexadecimal public key; the class has no other
 * members and is excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace C1.Blazor.Core
{
    [ExcludeFromCodeCoverage]
    internal class KeyToken
    {
        internal const string ControlPublicKey = "00240000048000009400000006020000002400005253413100040000010001008d96741caca9613ec79162f860bf8923220f13c3746f9af626c46ba5c6c21222f9433ba0859cfe3254a644d073f4c6849bdf143fdf39ecfbb4ea211bd1ed795fae1fd97af520a9cfc95a936d5c62fc6e81d8bde6959bca95aa2c617e42cf1c7b7e25dce35ac26925d778225fa5df225ae0353871718c0bd74e05bbb0cc3ac7c5";

    }
}

/*
 * Menu list flagged as a C1Menu, with tab index zero.
 */
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Menu
{
    public class C1Menu : C1MenuList
    {
        public C1Menu()
        {
            IsC1Menu = true;
            TabIndex = 0;
        }
    }
}

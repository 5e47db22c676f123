/*
 * Holds Run, the entry point for position-maker tests; its body is empty, so calling it does
 * nothing.
 */
using CadPlugin.Commands.InventoriesArbeitsgänge.InventoriesInterop.PositionMaker;
using CadPlugin.Common;
using CadPlugin.Inventories;
using CadPlugin.Inventories.Pipes.DataX;
using CadPlugin.Inventories.Pipes.DataX.Interface;
using CadPlugin.Inventories.Pipes.PositionMaker;
using CadPlugin.Win32.Services.MyMemoryList;
using Microsoft.Extensions.DependencyInjection;

namespace CadPlugin.Tests.PositionMaker
{
    class PositionMaker_Tests
    {
        public static void Run()
        {
        }
    }
}

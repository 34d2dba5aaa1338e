using System;

namespace AssetInspector.Example
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("AssetInspector example");
        }
    }
}

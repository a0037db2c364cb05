/*
 * Pairs a column's name with the index it was given.
 */
namespace Talnovex
{
    public class Column
    {
        public string Name;
        public int Index;

        public Column(string name, int index)
        {
            Name = name;
            Index = index;
        }
    }
}

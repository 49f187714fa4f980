/*
 * Holds two values of any types, set once by the constructor and read-only afterwards.
 */
namespace App.Calendar
{
    class Pair<TFirst, TSecond>
    {
        public TFirst First { get; }
        public TSecond Second { get; }

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }
    }
}

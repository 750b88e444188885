/*
 * A gold-and-cash amount with arithmetic and comparison done on each currency separately. No
 * operator clamps, so subtraction can give negative amounts.
 */
using UnityEngine;

public struct Resource
{
    public int gold;
    public int cash;

    public Resource(int gold, int cash)
    {
        this.gold = gold;
        this.cash = cash;
    }

    public static bool IsLess(Resource r1, Resource r2)
    {
        // A currency counts only when r2 needs a positive amount of it. For example, r1=(5,0) and
        // r2=(10,0) gives true through gold, while r2=(0,-3) skips both checks and gives false.
        if (r2.cash>0 && r1.cash < r2.cash)
            return true;

        if (r2.gold > 0 && r1.gold < r2.gold)
            return true;

        return false;
    }

    public static Resource operator+(Resource r1,Resource r2)
    {
        return new Resource(r1.gold + r2.gold, r1.cash + r2.cash);
    }

    public static Resource operator-(Resource r1, Resource r2)
    {
        return new Resource(r1.gold - r2.gold, r1.cash - r2.cash);
    }

    public static bool operator==(Resource r1, Resource r2)
    {
        if (r1.gold == r2.gold && r1.cash == r2.cash)
            return true;
        return false;
    }

    public static bool operator !=(Resource r1, Resource r2)
    {
        if (r1.gold == r2.gold && r1.cash == r2.cash)
            return false;
        return true;
    }

    public static Resource operator * (Resource r, int num)
    {
        return new Resource(r.gold * num, r.cash * num);
    }

    public static Resource operator *(Resource r, double rate)
    {
        // The cast truncates toward zero: gold 7 times 0.5 is 3.5, giving 3, and -7 times 0.5
        // gives -3.
        return new Resource((int)(r.gold * rate), (int)(r.cash * rate));
    }

    public static Resource operator *(Resource r, float rate)
    {
        // Truncates the same way as the double overload.
        return new Resource((int)(r.gold * rate), (int)(r.cash * rate));
    }
}

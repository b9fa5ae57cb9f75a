using System;

public class CasinoGameType
{
    public enum Type
    {
        Slot,
        Poke,
        Fish,
        Dice,
        Card,
        Roulette,
        Dog,
    }

    /// <summary>
    /// 拉霸機台的類型 (與 Get 的結果比較)
    /// </summary>
    public const Type SLOT = Type.Slot;

    public const int POKE = 1001;

    public static Type Get(int id)
    {
        if (id >= 1 && id < POKE)
        {
            return Type.Slot;
        }

        if (id >= POKE && id < 2001)
        {
            return Type.Poke;
        }

        if (id >= 2001 && id < 2011)
        {
            return Type.Fish;
        }

        if (id >= 2011 && id < 3001)
        {
            return Type.Dog;
        }

        if (id >= 3001 && id < 3011)
        {
            return Type.Dice;
        }

        if (id >= 3011 && id < 3021)
        {
            return Type.Card;
        }

        if (id >= 3021 && id < 3031)
        {
            return Type.Roulette;
        }

        throw new NotSupportedException("未知的機台類型");
    }
}

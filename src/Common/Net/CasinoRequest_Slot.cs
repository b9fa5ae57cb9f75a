/*
 * Builds the slot and fish calls. Most classes fix their method string and carry data through
 * JsonName-tagged properties or SingleValue. The generic spin and fgspin requests instead compose
 * the method string from a slot number each time it is read, so one class covers every numbered
 * slot. The gm request also overrides MethodBack with the matching numbered spin name, which gives
 * it two call names. The fish requests cover weapon type, firing, hits, bet changes and skills.
 */
using System;
using Engine.Utility;

namespace Common.Net
{
    public class Slot_DataRequest : CasinoRequest
    {
        /// <summary>
        /// Leaves SingleValue unset; the other constructor is used when a slot type is to be sent.
        /// </summary>
        public Slot_DataRequest()
        {
        }

        public Slot_DataRequest(SlotType type)
        {
            // Wraps the type as {"type": n}, where n is the enum's int value.
            Json data = new Json();
            data["type"] = (int)type;
            SingleValue = data;
        }

        public override string Method { get { return "slot.data"; } }
    }

    public class Slot_InRequest : CasinoRequest
    {
        public Slot_InRequest(int slotId)
        {
            SlotId = slotId;
        }

        public override string Method { get { return "slot.in"; } }

        [JsonName("id")]
        public int SlotId { get; private set; }
    }

    public class Slot_OutRequest : CasinoRequest
    {
        public Slot_OutRequest()
        {
        }

        public override string Method { get { return "slot.out"; } }
    }

    public class Slot_JPRequest : CasinoRequest
    {
        public Slot_JPRequest()
        {
        }

        public override string Method { get { return "slot.jp"; } }
    }

    public class Slot_RewardRequest : CasinoRequest
    {
        public Slot_RewardRequest()
        {
        }

        public override string Method { get { return "slot.reward"; } }
    }

    public class Slot_BonusCardRequest : CasinoRequest
    {
        public Slot_BonusCardRequest()
        {
        }

        public override string Method { get { return "slot.bonus_card"; } }
    }

    public class Slot_ChoiceRequest : CasinoRequest
    {
        public Slot_ChoiceRequest(Json data)
        {
            SingleValue = data;
        }

        public override string Method { get { return "slot.req"; } }
    }

    public class Slot_SpinRequest : CasinoRequest
    {
        /// <summary>
        /// Id is an untagged field, so it only feeds the method string and is not one of the tagged
        /// values.
        /// </summary>
        int Id;
        public Slot_SpinRequest(int id, double totalBet)
        {
            Id = id;
            Pay = totalBet;
        }

        /// <summary>
        /// For id 12 this gives "slot12.spin", the same string Slot12_SpinRequest returns; a
        /// negative id such as -1 gives "slot-1.spin".
        /// </summary>
        public override string Method { get { return string.Format("{0}{1}{2}", "slot", Id, ".spin"); } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    public class Slot_FgSpinRequest : CasinoRequest
    {
        int Id;
        public Slot_FgSpinRequest(int id)
        {
            Id = id;
        }

        /// <summary>
        /// For id 5 this gives "slot5.fgspin", matching Slot5_FgSpinRequest.
        /// </summary>
        public override string Method { get { return string.Format("{0}{1}{2}", "slot", Id, ".fgspin"); } }
    }

    public class Slot_GMRequest : CasinoRequest
    {
        /// <summary>
        /// The constructor replaces the initial 1 with its id.
        /// </summary>
        private int _id = 1;
        public Slot_GMRequest(int id, double totalBet, string symbols, int type)
        {
            Pay = totalBet;
            Slot = symbols;
            Type = type;
            _id = id;
        }

        public override string Method { get { return "slot.gm"; } }
        /// <summary>
        /// With id 7, Method stays "slot.gm" while MethodBack returns "slot7.spin", the name the
        /// numbered spin request uses.
        /// </summary>
        public override string MethodBack { get { return string.Format("{0}{1}{2}", "slot", _id, ".spin"); } }

        [JsonName("pay")]
        public double Pay { get; private set; }

        [JsonName("slot")]
        public string Slot { get; private set; }

        [JsonName("type")]
        public int Type { get; private set; }
    }

    public class Fish_ChangeWtypeRequest : CasinoRequest
    {
        public Fish_ChangeWtypeRequest(int type)
        {
            Type = type;
        }
        public override string Method { get { return "fish.weapon_type"; } }

        [JsonName("type")]
        public int Type { get; private set; }
    }

    public class Fish_FireRequest : CasinoRequest
    {
        public Fish_FireRequest(int x, int y)
        {
            Json fireSite = new Json();
            // x is added before y, so swapping these two calls swaps the order of the coordinates
            // in the list.
            fireSite.AddItem(x);
            fireSite.AddItem(y);
            SingleValue = fireSite;
        }
        public override string Method { get { return "fish.fire"; } }
    }

    public class Fish_HitRequest : CasinoRequest
    {
        public Fish_HitRequest(int wt, double bet, Json fishes)
        {
            Wt = wt;
            Bet = bet;
            // The caller's fishes Json is stored as is and tagged "id", next to the weapon number
            // and the bet.
            Id = fishes;
        }
        public override string Method { get { return "fish.atk"; } }

        [JsonName("wt")]
        public int Wt { get; private set; }

        [JsonName("bet")]
        public double Bet { get; private set; }

        [JsonName("id")]
        public Json Id { get; private set; }
    }

    public class Fish_ChangeBetRequest : CasinoRequest
    {
        public Fish_ChangeBetRequest(double b)
        {
            B = b;
        }
        public override string Method { get { return "fish.bet"; } }

        [JsonName("b")]
        public double B { get; private set; }
    }

    public class Fish_SkillEndRequest : CasinoRequest
    {
        public Fish_SkillEndRequest()
        {
        }
        public override string Method { get { return "fish.skill_end"; } }
    }

    public class Fish_SkillCheckRequest : CasinoRequest
    {
        /// <summary>
        /// Both values are plain ints, stored without range checks under "wt" and "id".
        /// </summary>
        public Fish_SkillCheckRequest(int wt, int id)
        {
            Wt = wt;
            Id = id;
        }
        public override string Method { get { return "fish.skill_check"; } }

        [JsonName("wt")]
        public int Wt { get; private set; }
        [JsonName("id")]
        public int Id { get; private set; }
    }
}

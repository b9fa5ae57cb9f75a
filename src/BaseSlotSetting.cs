/*
 * Base setting for one slot game. It holds virtual feature flags and ids with defaults for
 * subclasses to override, resource paths and names derived from the game ID, and the loading list
 * that fetches backgrounds, logo, sources and music. Free-spin assets fall back to the main-game
 * ones when the game has no separate free-spin background, roller, symbols or line. Loaded
 * background textures are cached in BGTexture and FreeSpinBGTexture.
 */
using Common.Net.Internal;
using Common.Settings;
using Engine.Datas;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseSlotSetting : BaseSetting
{
    // Methods
    public BaseSlotSetting()
    {
    }

    public static BaseSlotSetting CreateSlotInstance(int id)
    {
        // The result of CreateInstance is cast, so a non-null setting that is not a
        // BaseSlotSetting makes the cast throw.
        return (BaseSlotSetting)CreateInstance(id);
    }

    // Properties
    public virtual int BottomUIID
    {
        get
        {
            return 1;
        }
    }

    public virtual int FreeSpinBottomUIID
    {
        get
        {
            return 1;
        }
    }

    public virtual bool IsHaveSlotBg
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsHaveFreeSpinBg
    {
        get
        {
            return false;
        }
    }

    public virtual int FreeSpinRollerID
    {
        get
        {
            return 0;
        }
    }

    public virtual int FreeSpinSymbolID
    {
        get
        {
            return 0;
        }
    }

    public virtual int FreeSpinLineID
    {
        get
        {
            return 0;
        }
    }

    public virtual int FreeSpinGetID
    {
        get
        {
            // Defaults to the game's own ID.
            return this.ID;
        }
    }

    public virtual bool IsHaveFreeSpin
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsHaveReSpin
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsHaveBonusGame
    {
        get
        {
            return false;
        }
    }

    public virtual int AwardPanelID
    {
        get
        {
            return 1;
        }
    }

    public string BgPath
    {
        get
        {
            // With IsHaveSlotBg the path is built from the ID, so ID 12 gives
            // images/Slot/BG/SlotBg_12. Without it, the loading-screen background path is reused.
            return (!this.IsHaveSlotBg ? this.LoadBgPath : ("images/Slot/BG/" + this.BgName));
        }
    }

    public string BgName
    {
        get
        {
            return (!this.IsHaveSlotBg ? this.LoadBgName : ("SlotBg_" + this.ID));
        }
    }

    public string FreeSpinBgPath
    {
        get
        {
            // Falls back to the main background path and name when the game has no free-spin
            // background.
            return (!this.IsHaveFreeSpinBg ? this.BgPath : ("images/Slot/FreeSpinBG/" + this.FreeSpinBgName));
        }
    }

    public string FreeSpinBgName
    {
        get
        {
            return (!this.IsHaveFreeSpinBg ? this.BgName : ("SlotFreeSpinBg_" + this.ID));
        }
    }

    public string PaytablePath
    {
        get
        {
            return ("prefabs/Slot/Paytable/" + this.PaytableName);
        }
    }

    public string PaytableName
    {
        get
        {
            return ("SlotPaytable_" + this.ID);
        }
    }

    public string CustomizePath
    {
        get
        {
            // Gives the same string as MainRollerPath.
            return ("Slot/UI/Main/SlotRoller_" + this.ID);
        }
    }

    public string MainRollerPath
    {
        get
        {
            return ("Slot/UI/Main/SlotRoller_" + this.ID);
        }
    }

    public string FreeSpinRollerPath
    {
        get
        {
            // A FreeSpinRollerID of 0 or less reuses the main roller.
            return ((this.FreeSpinRollerID <= 0) ? this.MainRollerPath : ("Slot/UI/FreeSpin/SlotFreeSpinRoller_" + this.FreeSpinRollerID));
        }
    }

    public string BonusGamePath
    {
        get
        {
           return "Slot/UI/BonusGame/Bonus" +  this.ID + "/SlotBonusGamePanel_" + this.ID;
        }
    }

    public Texture BGTexture { get ; private set; }

    public Texture FreeSpinBGTexture { get ; private set; }

    public GameObject SourceSlotEffect
    {
        get
        {
            return this.GetSource("SourceSlotEffect");
        }
    }

    public GameObject SourceMainSymbol
    {
        get
        {
            return this.GetSource("SourceMainSymbol");
        }
    }

    public GameObject SourceFreeSpinSymbol
    {
        get
        {
            // Free-spin symbols, and free-spin lines below, fall back to the main sources when
            // their id is 0 or less.
            return ((this.FreeSpinSymbolID <= 0) ? this.GetSource("SourceMainSymbol") : this.GetSource("SourceFreeSpinSymbol"));
        }
    }

    public GameObject SourceMainLine
    {
        get
        {
            return this.GetSource("SourceMainLine");
        }
    }

    public GameObject SourceFreeSpinLine
    {
        get
        {
            return ((this.FreeSpinLineID <= 0) ? this.GetSource("SourceMainLine") : this.GetSource("SourceFreeSpinLine"));
        }
    }

    public GameObject SourceBonus
    {
        get
        {
            return this.GetSource("SourceBonus");
        }
    }

    // Methods
    protected override void InitLoadingList()
    {
        // Cached assets are cleared first, so every loader in the list loads again rather than
        // skipping on an old texture.
        this.LoadBGTexture = null;
        this.BGTexture = null;
        this.FreeSpinBGTexture = null;
        this.LogoTexture = null;
        this.LogoNameTexture = null;
        this.SourceSlot = null;
        BaseSlotSetting setting = this;
        // Loaders are stored as delegates, so each enumerator is created fresh only when its
        // delegate is called.
        List<Func<IEnumerator>> list = new List<Func<IEnumerator>>();
        list.Add(delegate
        {
            return this.LoadLoadBG();
        });
        list.Add(delegate
        {
            return this.LoadBG();
        });
        list.Add(delegate
        {
            return this.LoadFreeSpinBG();
        });
        list.Add(delegate
        {
            return this.LoadLogo();
        });
        list.Add(delegate
        {
            return this.LoadSlotSource();
        });
        list.Add(delegate
        {
            return this.LoadPSD();
        });
        list.Add(delegate
        {
            return this.LoadMusic();
        });
        setting._loadList = list;
    }

    protected IEnumerator LoadBG()
    {
        // Loads only when no texture is cached; otherwise an empty routine is returned so the
        // caller can still yield on it. The bundle is requested with the background version from
        // the game's Slotset entry and StorageType.Not, and the texture is set in the completion
        // callback.
        if(BGTexture == null )
        {
            BundleDataRequest request = new BundleDataRequest(this.BgPath, CSSettingsV3.Slotset[this.ID].BgVer, new string[] { this.BgName });
            request.StorageType = StorageType.Not;
            return DatasManager.Load(request, delegate
            {
                this.BGTexture = (Texture)request.MainData;
            });
        }
        return new EmptyRoutine();
    }

    protected IEnumerator LoadFreeSpinBG()
    {
        // Same pattern as LoadBG for the free-spin background, whose path and name may resolve to
        // the main background's.
        if(FreeSpinBGTexture == null )
        {
            BundleDataRequest request = new BundleDataRequest(this.FreeSpinBgPath, CSSettingsV3.Slotset[this.ID].BgVer, new string[] { this.FreeSpinBgName });
            request.StorageType = StorageType.Not;
            return DatasManager.Load(request, delegate
            {
                this.FreeSpinBGTexture = (Texture)request.MainData;
            });
        }
        return new EmptyRoutine();
    }
}

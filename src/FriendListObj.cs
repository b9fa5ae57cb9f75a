/*
 * One row of a friend list. SetData copies a SingleFriendData into the labels, the flag and the
 * Facebook badge, then asks FacebookManager for the Facebook profile picture when FriendData knows
 * the player's Facebook id. The row also listens for FriendData online events for as long as it
 * exists, so its online label follows later changes. Clicking the row opens FriendInfoPanel only
 * when the owner passed canAdd; clicking the head opens the profile panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using HeavyDutyInspector;
using Common;
using Common.Data;
using Engine.Facebook;
using Engine.GameDatas;

public class FriendListObj : MonoBehaviour
{
    [Comment("FB好友頭像", CommentType.Info)]
    public RawImage UIFBHead;
    [Comment("UserID(Aid)", CommentType.Info)]
    public Text UIUserID;
    [Comment("暱稱", CommentType.Info)]
    public Text UINickname;
    [Comment("等級", CommentType.Info)]
    public Text UILevel;
    [Comment("好友", CommentType.Info)]
    public Text UIOnline;
    [Comment("國旗", CommentType.Info)]
    public Image UIFlag;
    [Comment("FB Icon資源", CommentType.Info)]
    public GameObject FBObj;

    [SerializeField, Comment("可壓成灰階的部份", CommentType.Info)]
    public Graphic[] _grayObjs;

    protected SingleFriendData _data;
    /// <summary>
    /// Set by SetData; when false, OnClick_Main does nothing.
    /// </summary>
    protected bool _canAdd = false;

    private Material _imageDisableMaterial;
    private Material _textDisableMaterial;

    private void Awake()
    {
        _imageDisableMaterial = Resources.Load("material/FriendListImageDisable", typeof(Material)) as Material;
        _textDisableMaterial = Resources.Load("CommonButtonFontDisable", typeof(Material)) as Material;

        // Paired with the RemoveCallback in OnDestroy, so a destroyed row stops receiving online
        // events.
        FriendData.Event.AddCallback(UpdateFriendType.Online, UpdateOnlineState);
    }

    void OnDestroy()
    {
        FriendData.Event.RemoveCallback(UpdateFriendType.Online, UpdateOnlineState);
    }

    /// <summary>
    /// The data object is kept by reference, so UpdateOnlineState later reads this same instance.
    /// </summary>
    public void SetData(SingleFriendData data, bool canAdd = false)
    {
        _data = data;
        _canAdd = canAdd;

        UIUserID.text = data.Aid.ToString();
        UINickname.text = _data.NickName;
        UILevel.text = data.Level.ToString();
        MainControl.Instance.MainSourceManager.NationalFlag.Set(UIFlag, data.Flag);
        SetOnlineState(data.IsOnline);
        SetFbState(data.IsFBFriend);
        UpdatePic();
    }

    void SetOnlineState(bool isOnline)
    {
        UIOnline.text = isOnline ? "YES" : "NO";
    }

    /// <summary>
    /// FBObj is optional; rows without a badge object skip this.
    /// </summary>
    void SetFbState(bool isFb)
    {
        if (FBObj != null)
        {
            FBObj.SetActive(isFb);
        }
    }

    /// <summary>
    /// Reacts only when param[0] matches this row's player id, and then re-reads IsOnline from the
    /// stored data.
    /// </summary>
    void UpdateOnlineState(object[] param)
    {
        if (_data != null)
        {
            int aid = (int)param[0];
            if (aid == _data.Aid)
            {
                SetOnlineState(_data.IsOnline);
            }
        }
    }

    #region FBPic image更新

    /// <summary>
    /// The Facebook id comes from FriendData, not from the row's data, and an empty string means
    /// there is no Facebook picture. The callback applies the texture only when the reported id
    /// equals the requested fbid and the image still exists, so a reply for another id leaves the
    /// image unchanged.
    /// </summary>
    void UpdatePic()
    {
        FriendData friends = GameDatasManager.Get<FriendData>();
        string fbid = friends.GetFBid(_data.Aid);
        bool isFbFriend = (fbid != string.Empty && UIFBHead != null);

        if (isFbFriend)
        {
            FacebookManager.GetUserPicture(fbid, UIFBHead, 150, 150, (id, img, texture) =>
            {
                if (fbid == id && img != null)
                {
                    img.texture = texture;
                    img.enabled = true;
                    img.gameObject.SetActive(true);
                }
            });
        }
        else if (UIFBHead != null)
        {
            UIFBHead.gameObject.SetActive(false);
        }
    }

    #endregion

    public void OnClick_Main()
    {
        if (_canAdd)
        {
            FriendInfoPanel.ShowUI(MainControl.NowCanvas, _data);
        }
    }

    public void OnClick_Head()
    {
        // Opens the profile by player id alone, regardless of _canAdd.
        CoroutineV2.Single(ProfilePanel.ShowUI(MainControl.NowCanvas, _data.Aid, string.Empty)).Start(null);
    }
}

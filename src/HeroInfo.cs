/*
 * Describes a playable hero: its meshes, equipment sockets, sound sets, particles and shop state.
 * Equip puts a weapon or shield item in its socket and records the item's hash, and a skin also
 * retints the hero's meshes. EquipSaved re-equips the items whose hashes are stored in stats under
 * the hero's display name. Status and UnlockCostLabel replace the base shop behavior.
 */
using UnityEngine;

public class HeroInfo : UnlockableObjectInfo
{
    public Vector3 initialHeroScale;

    public GameObject[] meshes;
    public Transform wingsSocket;
    public Transform shieldSocket;
    public Transform weaponSocket;
    public Transform shadowingTransform;
    public float UIScale = 1f;
    public bool showWings = true;
    public int index;

    public AudioClip[] footsteps;
    public AudioClip[] sidehitSounds;

    public AudioClip frontalHit;
    public AudioClip woundSound;
    public AudioClip deathSound;
    public AudioClip jumpSound;
    public AudioClip[] jumpSFXs;
    public AudioClip landSound;
    public AudioClip[] landSFXs;
    public AudioClip berserkStartSound;
    public AudioClip berserkHitSound;
    public AudioClip berserkEndSound;
    public AudioClip attackShoutSound;
    public AudioClip[] weaponSwingSounds;
    public AudioClip weaponHitSound;
    public AudioClip[] weaponSwingBerserkSounds;

    public AudioClip lastPlayedHelloVersion;
    public AudioClip[] helloInterjections;
    public AudioClip[] congratulationInterjections;
    public AudioClip[] fightingInterjections;
    public AudioClip[] thanksWeaponInterjections;
    public AudioClip[] thanksGearInterjections;
    public AudioClip[] chargeInterjections;
    public AudioClip[] incomingInterjections;
    public AudioClip[] boredInterjections;
    public AudioClip[] dyingInterjections;
    public AudioClip[] revivingInterjections;
    public AudioClip[] sidehitInterjections;
    public AudioClip[] unlockInterjections;
    
    public GameObject[] defaultParticles;
    public GameObject[] runningParticles;
    public GameObject[] flyingParticles;

    /// <summary>
    /// Equip sets this to the StableHashCode of the weapon's sid; skinHash does the same for the
    /// shield socket.
    /// </summary>
    [HideInInspector]
    public int weaponHash;

    [HideInInspector]
    public int skinHash;

    public GameObject shadow;

    public float footstepsPitch;

    public string SpriteName
    {
        get { return shopItem.iconId; }
    }

    /// <summary>
    /// Returns the new instance, or null for a socket type other than Weapon or Shield, in which
    /// case nothing is unequipped.
    /// </summary>
    public GameObject Equip(UnlockableObjectInfo itemInfo)
    {
        Transform socket;

        switch(itemInfo.socketType)
        {
            case UnlockableObjectInfo.SocketType.Weapon:
                socket = weaponSocket;
                weaponHash = itemInfo.sid.StableHashCode();
                break;
            case UnlockableObjectInfo.SocketType.Shield:

                // Perks change only for the current hero. The perk of the shield saved under
                // CurrentSkin plus this hero's name is removed before the new item's perk is
                // applied, and the saved stat is not updated here.
                if ((HeroManager.Instance.GetItemByHash(StatsManager.GetStat("CurrentHero")) as HeroInfo) == this)
                {
                    GearPerk oldPerk = ShieldManager.Instance.GetItemByHash(StatsManager.GetStat("CurrentSkin" + DisplayName)).gameObject.GetComponent<GearPerk>();
                    GearPerk newPerk = itemInfo.gameObject.GetComponent<GearPerk>();

                    if (oldPerk != null)
                        oldPerk.RemovePerk();

                    if (newPerk != null)
                        newPerk.ApplyPerk();
                }

                socket = shieldSocket;
                skinHash = itemInfo.sid.StableHashCode();
                break;
            default:
                return null;
        }

        // Clears the socket first, so the previous item is removed before the new one is parented.
        Unequip(socket);

        // The copy is reset to the socket's origin, identity rotation and unit scale, then
        // activated in case the source object is inactive.
        GameObject equipItemObj = Instantiate(itemInfo.gameObject);
        equipItemObj.transform.parent = socket;
        equipItemObj.transform.localPosition = Vector3.zero;
        equipItemObj.transform.localRotation = Quaternion.identity;
        equipItemObj.transform.localScale = Vector3.one;
        equipItemObj.SetActive(true);

        // A SkinInfo also assigns its material to every non-null hero mesh.
        if (itemInfo is SkinInfo)
        {
            SkinInfo skin = (SkinInfo)itemInfo;

            for (int i = 0; i < meshes.Length; i++)
            {
                if (meshes[i] == null)
                    continue;

                meshes[i].GetComponent<Renderer>().material = skin.skinMaterial;
            }
        }

        return equipItemObj;
    }

    /// <summary>
    /// Weapon first, then skin. Each reads the hash stored under its stat name plus DisplayName and
    /// looks it up in its manager.
    /// </summary>
    public void EquipSaved()
    {
        EquipSavedWeapon();
        EquipSavedSkin();
    }

    public void EquipSavedWeapon()
    {
        Equip(WeaponManager.Instance.GetItemByHash(StatsManager.GetStat("CurrentWeapon" + DisplayName)));
    }

    public void EquipSavedSkin()
    {
        Equip(ShieldManager.Instance.GetItemByHash(StatsManager.GetStat("CurrentSkin" + DisplayName)));
    }

    /// <summary>
    /// Walks the children backwards; Destroy takes effect at the end of the frame.
    /// </summary>
    void Unequip(Transform socket)
    {
        for(int i = socket.childCount - 1; i >= 0; i--)
            Destroy(socket.GetChild(i).gameObject);
    }

    /// <summary>
    /// A locked hero is split by IsAffordable into available or unavailable for purchase. An
    /// unlocked hero is always Selected, never Purchased.
    /// </summary>
    public override StatusType Status
    {
        get
        {
            if (IsLocked)
            {
                if (IsAffordable)
                    return StatusType.AvailableForPurchase;
                else
                    return StatusType.UnavailableForPurchase;
            }
            else
                return StatusType.Selected;
        }
    }

    /// <summary>
    /// Shows the tap-to-unlock key once the token stat reaches the price. Otherwise it shows
    /// progress, such as 3/10 with 3 tokens and a price of 10.
    /// </summary>
    public override string UnlockCostLabel
    {
        get
        {
            var currencyCount = StatsManager.GetStat(TokenName);

            if (currencyCount >= Price)
                return Localization.Get("TAP_TO_UNLOCK");
            else
                return string.Format("{0}/{1}", currencyCount, Price);
        }
    }
}

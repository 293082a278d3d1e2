/*
 * Drives one level button on a zone map. Setup binds it to an IfcZone slot, deriving its global
 * level number and placing and scaling it from the zone's per-slot arrays. Refresh redraws it from
 * lock, current and glow flags, drawing the number with centred digit sprites and picking star
 * artwork. Click routes back to the zone by local slot. Unload parks it and marks it unbound with
 * level -1.
 */
using System.Collections.Generic;
using UnityEngine;

public class ifcLevel : MonoBehaviour
{

    [HideInInspector]
    public List<GameObject> unions;

    IfcZone ifcZone;
 
	public Sprite[] numbers;

    public SpriteRenderer glow;

    public Transform graphicTransform;

    public FX_MenuWave outlineWave;

    public SpriteRenderer backSprite;

    public SpriteRenderer overSprite;

    public Sprite[] overSpriteModels;

    public SpriteRenderer[] textSprites;

    [HideInInspector]
    public int level = -1;
    [HideInInspector]
    public int levelLocal = -1;

    bool lastUnlocked;
    bool lastActive;

    public bool interactable;

    readonly float[] preferredWidths = new float[] {16f,6f,12f,11f,13f,11f,13f,12f,12f,13f};

    /// <summary>
    /// Level and star count last drawn, so the digit layout is rebuilt only when an input to it
    /// changes.
    /// </summary>
    int lastLevelText = -1;
    int lastLevelStars = -1;

    /// <summary>
    /// Fills the array from the right with repeated mod 10 and divide by 10, so 42 gives [4,2]. A
    /// slot reached once the number is used up gets -1, which callers draw as blank; 0 gives [-1]
    /// and any negative number gives all -1.
    /// </summary>
    static int[] NumToDigits(int _num)
    {
        int[] output = new int[_num.ToString().Length];
        int currentNum = _num;
        for (int i = 0; i < output.Length; i++)
        {
            if (currentNum > 0)
            {
                output[output.Length - (i + 1)] = currentNum % 10;
                currentNum /= 10;
            }
            else
            {
                output[output.Length - (i + 1)] = -1;
            }
        }
        return output;
    }

    public void Click()
    {
        ifcZone.ClickZone(levelLocal,ifcZone.zoneIndex);
    }

    public void Refresh(bool _unlocked, bool _active = false, bool _glow = false)
    {
        if (level >= Zone.maxLe)
        {
            _unlocked = false;
            _active = false;
        }

        Color colorContor = Interface.instance.contColors[ifcZone.zone.zoneIndex];

        interactable = _unlocked;

        backSprite.color = _unlocked ? Color.white : Interface.instance.disabledColor;

        // Locked or current buttons get 0 stars; otherwise the no-time option forces 3, else the
        // profile record is used. The value indexes overSpriteModels directly, as does 3 minus it,
        // so it must stay within 0 to 3.
        int stars = _unlocked && !_active ? Options.notime.content ? 3 : Profile.currentProfile.records[level].stars : 0;

        if (level != lastLevelText || 
            stars != lastLevelStars || 
            _active != lastActive || 
            _unlocked != lastUnlocked)
        {
            lastLevelText = level;
            int[] digits = NumToDigits(level + 1);
            float totalWidth = 0f;
            float fontSize;

            for (int i = 0; i < textSprites.Length; i++)
            {
                textSprites[i].sprite = digits.Length > i && digits[i] >= 0 ? numbers[digits[i]] : null;
                textSprites[i].color = _unlocked ? _active ? Interface.instance.disabledTextCurrent : stars >= 2 ? Color.white : colorContor : Interface.instance.disabledText; 
                totalWidth += digits.Length > i && digits[i] >= 0 ? preferredWidths[digits[i]] * 0.02f : 0f;
            }

            // The number shrinks as it widens: width in units times 50 maps 20 to 30 onto scale
            // 1.3 to 1, clamped. For "12", (6+12)×0.02 = 0.36, times 50 is 18, so scale 1.3; "10"
            // gives 22, so about 1.24.
            fontSize = Mathf.Lerp(1.3f,1f,Mathf.InverseLerp(20f,30f, totalWidth * 50f));

            // Starting at minus half the scaled total width centres the number on zero; each
            // sprite is then placed at its own centre and the cursor advances by its width.
            totalWidth *= -0.5f * fontSize;

            for (int i = 0; i < textSprites.Length; i++)
            {
                float width = digits.Length > i && digits[i] >= 0 ? preferredWidths[digits[i]] * 0.02f : 0f;

                width *= fontSize;

                textSprites[i].transform.localPosition = new Vector3(totalWidth + width * 0.5f, 0f, 0f);
                textSprites[i].transform.localScale = Vector3.one * fontSize;
                totalWidth += width;
            }

            overSprite.color = colorContor;

            glow.color = colorContor;
        }

        overSprite.sprite = overSpriteModels[stars];
        backSprite.sprite = overSpriteModels[3-stars];

        if (outlineWave.gameObject.activeSelf != _active)
        {
            outlineWave.gameObject.SetActive(_active);
        }

        if (glow.enabled != _glow)
        {
            glow.enabled = _glow;
        }

        lastLevelStars = stars;
        lastUnlocked = _unlocked;
        lastActive = _active;
    }

    public void Setup(IfcZone _izone, int _level)
    {
        ifcZone = _izone;
        level = Zone.ZoneIndex(ifcZone.zone.zoneIndex) + _level;
        levelLocal = _level;

        graphicTransform.localScale = Vector3.one * ifcZone.imSizes[_level];
        transform.localPosition = ifcZone.lPositions[_level];
    }

    public void SetGlow(float _alpha)
    {
        glow.color = new Color(glow.color.r, glow.color.g, glow.color.b, _alpha);
    }

    public void Unload()
    {
        level = -1;

        transform.SetParent(transform.parent.parent);
        transform.position = new Vector3(20f, -22f, 0f);
    }
}

/*
 * A pickup that is drawn toward a planet like other Touchable objects and carries one of five
 * paddle powerup kinds. Start picks the kind at random and shows its sprite, tinting the smaller
 * and slower kinds red. It also registers the object with OffscreenPointerManager. GetPowerType
 * lets other code read the kind.
 */
using UnityEngine;
using System;

public class PowerupHandler : Touchable {

    

    public enum powerlist { POWERUP_PADDLE_MIRROR, POWERUP_PADDLE_LARGER, POWERUP_PADDLE_SMALLER, POWERUP_PADDLE_FASTER, POWERUP_PADDLE_SLOWER};
    public powerlist powerup_type;
    public SpriteRenderer spriteRenderer;

    private void setImage()
    {
        switch (powerup_type)
        {
            case powerlist.POWERUP_PADDLE_MIRROR:
                {
                    spriteRenderer.sprite = ResourceManager.GetSpriteResource("powerup_mirror");
                    break;
                }
            case powerlist.POWERUP_PADDLE_LARGER:
                {
                    
                    spriteRenderer.sprite = ResourceManager.GetSpriteResource("powerup_paddle_larger");
                    break;
                }
            case powerlist.POWERUP_PADDLE_SMALLER:
                {

                    spriteRenderer.sprite = ResourceManager.GetSpriteResource("powerup_paddle_smaller");
                    spriteRenderer.color = Color.red;
                    break;
                }
            case powerlist.POWERUP_PADDLE_FASTER:
                {

                    spriteRenderer.sprite = ResourceManager.GetSpriteResource("powerup_speed_up");
                    break;
                }
            case powerlist.POWERUP_PADDLE_SLOWER:
                {

                    spriteRenderer.sprite = ResourceManager.GetSpriteResource("powerup_slow_down");
                    spriteRenderer.color = Color.red;
                break;
                }
        }
    }

    public override void Start()
    {
        base.Start();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Overwrites any kind set in the Inspector. Random.Range with ints excludes its upper
        // bound, so each of the five values has an equal chance.
        powerup_type = SetType();
        setImage();
        OffscreenPointerManager.Instance.AddAstroid(gameObject);
    }

    private powerlist SetType()
    {
        Array values = Enum.GetValues(typeof(powerlist));
        return (powerlist)values.GetValue(UnityEngine.Random.Range(0, values.Length));
    }

    public powerlist GetPowerType()
    {
        return this.powerup_type;
    }

    public override void Initialize(Vector2 initialForce, int level)
    {
        // Initialize can run straight after Instantiate, before Start has fetched the body, so the
        // body is looked up here. The level argument is not used.
        if (rigidbody2d == null)
        {
            rigidbody2d = GetComponent<Rigidbody2D>();
        }


        rigidbody2d.AddForce(initialForce, ForceMode2D.Impulse);
    }
}

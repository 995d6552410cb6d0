/*
 * Drives one asteroid: it picks a random sprite, sizes it, registers it with the offscreen pointer
 * manager, and shrinks it by 2 on each hit from a Player-tagged object until it is removed.
 * Initialize, called by the spawner right after instantiation, sets the push and the size before
 * Start runs, so Start keeps that size instead of rolling a random one.
 */
using UnityEngine;

public class AstroidController : Touchable
{
    public float size;
	public float minSize;
	public float maxSize;

	bool canBreak;
	SpriteRenderer spriteRenderer;

	// Use this for initialization
	public override void Start ()
	{
		base.Start ();
		spriteRenderer = GetComponent<SpriteRenderer>();
		// The int Range excludes its upper bound, so sprite names run from Astroids_0 to
		// Astroids_12.
		spriteRenderer.sprite = ResourceManager.GetSpriteResource("Astroids_" + Random.Range(0,13));
		if (size <= 0) 
		{
			size = Random.Range(minSize, maxSize);
			transform.localScale = Vector3.one * size;
		}
		OffscreenPointerManager.Instance.AddAstroid(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
	    
	}

	public void Shatter()
	{
		// Example: an asteroid spawned at level 3 has size 6 and shrinks to 4, then 2, then 0, at
		// which point it is unregistered and destroyed.
		size-=2;
		transform.localScale = Vector3.one*size;

		if (size < 1)
		{
			OffscreenPointerManager.Instance.RemoveAstroid(gameObject);
			Destroy(gameObject);
		}

	}
	
	void OnCollisionEnter2D(Collision2D other)
	{
		switch (other.gameObject.tag)
		{

		case "Player":
			Shatter();
			break;
		}
	}


	public override void Initialize (Vector2 impulse, int level)
	{
		// Fetched here because Initialize can be called before Start has run.
		if (rigidbody2d == null) 
		{
			rigidbody2d = GetComponent<Rigidbody2D>();
		}

		rigidbody2d.AddForce(impulse, ForceMode2D.Impulse);
		size = level * 2;
		transform.localScale = Vector3.one*size;
	}


}

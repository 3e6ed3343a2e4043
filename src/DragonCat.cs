using UnityEngine;

public class DragonCat : MonoBehaviour
{
    [SerializeField] private float visibleTime = 0.6f;

    [SerializeField] private Transform firePoint;

    [SerializeField] private GameObject fireParticle;

    private float timeUntilNextFire = 12f;
    // Start is called before the first frame update
    void Start()
    {
        // The first burst comes after 6–12 s; later gaps are 8–24 s.
        timeUntilNextFire = Random.Range(6f, 12f);
    }

    // Update is called once per frame
    void Update()
    {
        timeUntilNextFire -= Time.deltaTime;

        if(timeUntilNextFire <= 0)
        {
            FireEffect();
        }
    }

    void FireEffect()
    {
        // The particle is parented to firePoint and destroyed after visibleTime seconds.
        Destroy(Instantiate(fireParticle, firePoint), visibleTime);

        timeUntilNextFire = Random.Range(8f, 24f);
    }
}

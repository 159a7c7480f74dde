/*
 * Spawns the effect prefab at a random point every span frames, then after time frames turns on
 * the end effect and destroys itself.
 */
using UnityEngine;

public class StageEffect : BaseGameObject
{
    [SerializeField] int time;
    [SerializeField] int span;
    [SerializeField] Rect rect;

    [SerializeField] GameObject effect;
    [SerializeField] GameObject endEffect;

    int count;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        count++;

        // span must be nonzero or the modulo throws.
        if (count % span == 0 && effect)
        {
            GameObject work = Instantiate(effect);
            Vector3 pos = Vector3.zero;
            pos.x = Random.Range(rect.x, rect.width);
            pos.y = Random.Range(rect.y, rect.height);

            // Position is set before parenting, so with no parent yet it is a world position that
            // the reparent keeps.
            work.transform.localPosition = pos;
            work.transform.parent = SingletonMonoBehaviour<EffectManager>.Instance.transform;
        }

        if (count >= time)
        {
            if (endEffect)
            {
                endEffect.SetActive(true);
            }

            Destroy(this.gameObject);
        }
    }
}

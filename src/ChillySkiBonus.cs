/*
 * Every time the object is enabled, it grows and rises briefly, then destroys itself.
 */
using System.Collections;
using UnityEngine;

public class ChillySkiBonus : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(_ActivateBonusEffect());
    }

    IEnumerator _ActivateBonusEffect()
    {
        transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        gameObject.SetActive(true);

        Vector3 targetS = new Vector3(0.5f, 0.5f, 0.5f);
        Vector3 targetP = transform.position + new Vector3(0f, 1f, 0f);

        // Scale grows at 0.5 per second, so 0.2 to 0.5 takes about 0.6 s; moving 1 unit per
        // second, it rises only about 0.6 of the 1-unit target.
        while (transform.localScale.x < 0.5f)
        {
            transform.localScale = Vector3.MoveTowards(transform.localScale, targetS, 0.5f * Time.deltaTime);

            transform.position = Vector3.MoveTowards(transform.position, targetP, 1f * Time.deltaTime);
            yield return null;
        }

        yield return new WaitForEndOfFrame();

        Destroy(gameObject);
    }
}

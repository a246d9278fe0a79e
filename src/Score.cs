/*
 * Keeps the run's score, shows it in this object's text and raises the particle emission with each
 * point. frameThing can also write a frames-per-second reading every tenth of a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    private int score;

    private TextMeshProUGUI text;
    [SerializeField]
    private TextMeshProUGUI fpsText;
    private ParticleEffects particles;
    // Start is called before the first frame update
    void Start()
    {
        // Starts at -1 so that the first landing shows 0.
        score = -1;
        text = GetComponent<TextMeshProUGUI>();
        particles = FindObjectOfType<ParticleEffects>();
    }

    public void AddScore()
    {
        score += 1;
        particles.AddParticles();
        text.text = score.ToString();
    }

    private IEnumerator frameThing()
    {
        yield return new WaitForSeconds(.1f);
        // Based on the last frame only: a deltaTime of 0.02 seconds gives 50.
        string framesInThisSeconds = ((int)(1f / Time.deltaTime)).ToString();
        fpsText.text = framesInThisSeconds;
        StartCoroutine(frameThing());
    }

    public int GetScore()
    {
        return score;
    }
}

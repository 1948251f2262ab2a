/*
 * Picks a key at random with odds proportional to its integer weight. From builds one with the
 * type argument inferred.
 */
using System;
using System.Collections.Generic;

public static class WeightedRandomizer
{
	public static WeightedRandomizer<R> From<R>(Dictionary<R, int> spawnRate)
	{
		return new WeightedRandomizer<R>(spawnRate);
	} 
}

public class WeightedRandomizer<T>
{
    private Dictionary<T, int> _weights;

    private static Random _random = new Random();

    public WeightedRandomizer(Dictionary<T, int> weights)
    {
	    _weights = weights;
	}

    /// <summary>
    /// With weights {A:1, B:3}, the sorted list is [A:1, B:3] and the sum is 4. A draw of 0 picks
    /// A. A draw of 2 fails A, drops to 1 and picks B. So A wins one time in four.
    /// </summary>
    public T TakeOne()
    {
	    List<KeyValuePair<T, int>> sortedWeights = Sort(_weights);
	    
	    int sum = 0;
	    foreach (var pair in _weights)
	    {
		    sum += pair.Value;
	    }

	    int next = _random.Next(0, sum);
	    
	    // The fallback is reached only when no weight exceeds the draw, as when every weight is 0.
	    // An empty dictionary fails here with ArgumentOutOfRangeException.
	    T chosenObject = sortedWeights[sortedWeights.Count - 1].Key;
	    
	    foreach (var pair in sortedWeights)
	    {
		    if (next < pair.Value)
		    {
			    chosenObject = pair.Key;
			    break;
		    }

		    next -= pair.Value;
	    }
	    
	    return chosenObject;
	}

    /// <summary>
    /// Returns a new list, so the caller's dictionary is left unchanged.
    /// </summary>
    List<KeyValuePair<T,int>> Sort(Dictionary<T,int> weights)
    {
	    List<KeyValuePair<T, int>>sortedWeights  = new List<KeyValuePair<T, int>>(weights);
	    
	    sortedWeights.Sort(delegate (KeyValuePair<T,int> firstPair, KeyValuePair<T,int> nextPair)
	    {
		    return firstPair.Value.CompareTo(nextPair.Value);
	    });
	    
	    return sortedWeights;
	}
}

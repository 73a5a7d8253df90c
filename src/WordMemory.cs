/*
 * Keeps a static record of the words already used so repeats can be found. Serch and Serch_Async
 * add a profile to WordMemorys; when HashSet.Add reports it is already there, the profile goes to
 * list and the caller's number to list_num. Because WordProfile defines no equality of its own, a
 * repeat means the same profile object, not merely the same text. Re clears everything, also on T
 * or Escape.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WordMemory : MonoBehaviour
{
   
    public static HashSet<WordInputer.WordProfile> WordMemorys= new HashSet<WordInputer.WordProfile>();
    public static List<WordInputer.WordProfile> list = new List<WordInputer.WordProfile>();
    public static List<int> list_num = new List<int>();
    public static int You = -1;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T) || Input.GetKeyDown(KeyCode.Escape))
        {
            Re();
        }
    }
    public static void Re()
    {
        WordMemorys = new HashSet<WordInputer.WordProfile>();
        list = new List<WordInputer.WordProfile>();
        list_num = new List<int>();
        You = -1;
    }

    public static IEnumerator Serch(WordInputer.WordProfile word,int mynum)
    {
        if (WordMemorys.Add(word))
        {
            WordMemorys.Add(word);
        }
        else
        {
            list.Add(word);
            list_num.Add(mynum);
        }
        yield return null;
    }

    public static void Serch_Async(WordInputer.WordProfile word, int mynum)
    {
        if (WordMemorys.Add(word))
        {
            WordMemorys.Add(word);
        }
        else
        {
            list.Add(word);
            list_num.Add(mynum);
        }
        
    }

    public static IEnumerator Remove(int mynum)
    {
        // List.Remove drops only the first matching number and leaves list untouched.
        list_num.Remove(mynum);
        yield return null;
    }
    public static void Remove_Async(int mynum)
    {
        list_num.Remove(mynum);
    }

    /// <summary>
    /// Takes the given profiles out of the used set so they count as new again; list and list_num
    /// are left as they are.
    /// </summary>
    public static IEnumerator Refresh(List<WordInputer.WordProfile> word)
    {
        for(int i = 0; i < word.Count; i++)
        {
            WordMemorys.Remove(word[i]);
        }
        yield return null;
    }

}

// Stand-in for the iTween plugin, which no registry serves: ScaleTo sets the target scale at once.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { easeOutExpo }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) { hash[args[i]] = args[i + 1]; }
        return hash;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        target.transform.localScale = new Vector3(Convert.ToSingle(args["x"]), Convert.ToSingle(args["y"]), Convert.ToSingle(args["z"]));
    }
}

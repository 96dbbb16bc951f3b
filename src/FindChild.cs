/*
 * Static helpers that search a Transform hierarchy: GetChild returns one named descendant, and
 * GetAllChilds flattens every descendant into an array.
 */
using System.Collections.Generic;
using UnityEngine;

public class FindChild
{
   void Start(){

   }

   void Update(){
      
   }

   /// <summary>
   /// Tries direct children through Find first, then recurses depth-first into each child in order,
   /// returning the first match or null if none is found.
   /// </summary>
   public static Transform GetChild(Transform parentTF,string childName){
      Transform theChild = parentTF.Find(childName);
       if (theChild != null)
       {
           return theChild;
       }
 
       int childCount = parentTF.childCount;
       for (int i = 0; i < childCount; i++)
       {
           theChild = GetChild(parentTF.GetChild(i),childName);
           if (theChild != null)   //当找到子物体以后就不再继续找了
           {
               return theChild;
           }
       }
      return null;
   }


   /// <summary>
   /// Shared buffer that each GetAllChilds call clears and refills; ToArray hands back a copy, so
   /// earlier results stay intact.
   /// </summary>
   static List<Transform> allChilds = new List<Transform>();
   public static Transform[] GetAllChilds(Transform parentTF){
        allChilds.Clear();
        GetChilds(parentTF);
        return allChilds.ToArray();
   }

   /// <summary>
   /// Pre-order: each child is added before its own descendants.
   /// </summary>
   static void GetChilds(Transform parentTF){
        for (int i = 0; i < parentTF.childCount; i++){
            Transform child = parentTF.GetChild(i);
            allChilds.Add(child);
            if(child.childCount>0)GetChilds(child);
        }
   }


}

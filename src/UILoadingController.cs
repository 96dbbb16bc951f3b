/*
 * Declares two UnityEvent types whose listeners each receive one ArrayList argument.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;
using System.Collections;
using Database;
using UnityEngine.Events;
using UnityEngine.UI;

public class SkillChange : UnityEvent<ArrayList> { }

public class NormalSkillChange : UnityEvent<ArrayList> { }

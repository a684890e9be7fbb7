/*
 * Callback signatures for AI queries: skill readiness and frames, destination, nearby enemy count,
 * input and look-at.
 */
using UnityEngine;

public delegate int FnCastSkillEnable(int iIndex);
public delegate Transform FnGetDestTransform();
public delegate int FnGetEnemyNum(float fRadius);
public delegate int FnGetSkillFrames(int iSkillIndex);
public delegate cAiCommand FnGetInput();
public delegate int FnLookAtPoint(float x,float y, float z);
public delegate int FnIsTrue();

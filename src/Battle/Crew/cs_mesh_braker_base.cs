/*
 * Bakes the clips of an animated object into arrays of static meshes, one mesh per frame at 30
 * frames per second, and hands them out by clip name. Init or InitRole sets m_Monster and calls
 * the array Bake once per clip. That Bake handles each listed child through the single-child Bake,
 * which samples the clip and offsets every frame by the child's position in ShiftMeshs, then
 * merges the children frame by frame in CombineMeshs. GetMeshByName and GetVector2ByName read the
 * results, and UnInit clears every array. The scratch fields m_pCombine, m_pCombine2 and m_Matrix
 * are shared by all bakes, and UnInit nulls the first two, so no bake may run after UnInit.
 */
using UnityEngine;

public class cs_mesh_braker_base 
{
	/// <summary>
	/// The object whose named children and Animation are baked; Init points it at a second object
	/// while baking death clips and restores it afterwards.
	/// </summary>
	private GameObject m_Monster;
	/// <summary>
	/// Each single-child Bake overwrites this, so after baking it holds the renderer of the last
	/// child that was found.
	/// </summary>
	public SkinnedMeshRenderer m_skinnedMeshRenderer;

	//================================角色============================
	public Mesh[] m_pMeshIdle;
	public Mesh[] m_pMeshRun;
	public Mesh[] m_pMeshWalk;
	public Mesh[] m_pMeshRoll;
	public Mesh[] m_pMeshDaodi;
	public Mesh[] m_pMeshGongji1;
	public Mesh[] m_pMeshGongji2;
	public Mesh[] m_pMeshGongji3;
	public Mesh[] m_pMeshGongji4;
	public Mesh[] m_pMeshGongji5;
	public Mesh[] m_pMeshShouji;
	public Mesh[] m_pMeshShouji1;
	public Mesh[] m_pMeshShouji2;
	public Mesh[] m_pMeshShouji3;
	public Mesh[] m_pMeshWeak;
	public Mesh[] m_pMeshWeakOut;
	public Mesh[] m_pMeshBackWalk;
	public Mesh[] m_pMeshDead1;
	public Mesh[] m_pMeshDead2;
	public Mesh[] m_pMeshDead3;
	public Mesh[] m_pMeshSkill1;
	public Mesh[] m_pMeshSkill2;
	public Mesh[] m_pMeshSkill3;
	public Mesh[] m_pMeshSkill4;
	public Mesh[] m_pMeshHorseIdle;
	public Mesh[] m_pMeshHorseRun;
	public Mesh[] m_pMeshHorseUp;
	public Mesh[] m_pMeshHorseDown;
	public Mesh[] m_pMeshHorseGongji1;
	public Mesh[] m_pMeshHorseGongji2;
	public Mesh[] m_pMeshQinnaF;
	public Mesh[] m_pMeshQinna_c;
	public Mesh[] m_pMeshQinna_c_Dead;
	public Mesh[] m_pMeshQinna1_c;
	public Mesh[] m_pMeshQinna1_c_Dead;
	public Mesh[] m_pMeshQinna2_c;
	public Mesh[] m_pMeshQinna2_c_Dead;
	public Mesh[] m_pMeshQinna_e;
	public Mesh[] m_pMeshQinna_e_Dead;
	public Mesh[] m_pMeshQinna1_e;
	public Mesh[] m_pMeshQinna1_e_Dead;
	public Mesh[] m_pMeshQinna2_e;
	public Mesh[] m_pMeshQinna2_e_Dead;
	public Mesh[] m_pMeshQinna_j;
	public Mesh[] m_pMeshQinna_j_Dead;
	public Mesh[] m_pMeshQinna1_j;
	public Mesh[] m_pMeshQinna1_j_Dead;
	public Mesh[] m_pMeshQinna2_j;
	public Mesh[] m_pMeshQinna2_j_Dead;
	//==============================================================

	public cs_Vector2_braker m_Vector2Braker = null;
	
	/// <summary>
	/// Reused combine buffers: one slot for the offset copy in ShiftMeshs, two for the frame merge
	/// in CombineMeshs.
	/// </summary>
	private CombineInstance[] m_pCombine = new CombineInstance[1];
	private CombineInstance[] m_pCombine2 = new CombineInstance[2];
	private Matrix4x4 m_Matrix = new Matrix4x4();
	
	/// <summary>
	/// Clears each mesh in the array and empties its slots. Setting vMesh to null only changes the
	/// local parameter, so callers null their own fields afterwards. A null array is ignored, but
	/// every element must be non-null.
	/// </summary>
	private void DestoryMeshList( Mesh[] vMesh )
	{
		if (vMesh == null)
		{
			return;
		}

		int t_iTemp;

		int t_iTempTotal = vMesh.Length;

		for( t_iTemp = 0; t_iTemp < t_iTempTotal; t_iTemp++ )
		{
			vMesh[t_iTemp].Clear();
			vMesh[t_iTemp] = null;
		}
		
		vMesh = null;
	}
	
	/// <summary>
	/// Returns a new array of copies of the given frames, each passed through m_Matrix, which is
	/// built from the identity and then given the vMesh child's world position as its translation
	/// column.
	/// </summary>
	private Mesh[] ShiftMeshs( Mesh[] pMeshDead_0, GameObject vMesh )
	{
		Mesh[] pRet = new Mesh[pMeshDead_0.Length];
		
		m_Matrix.m00 = Matrix4x4.identity.m00;
		m_Matrix.m01 = Matrix4x4.identity.m01;
		m_Matrix.m02 = Matrix4x4.identity.m02;
		m_Matrix.m03 = Matrix4x4.identity.m03;
		
		m_Matrix.m10 = Matrix4x4.identity.m10;
		m_Matrix.m11 = Matrix4x4.identity.m11;
		m_Matrix.m12 = Matrix4x4.identity.m12;
		m_Matrix.m13 = Matrix4x4.identity.m13;
		
		m_Matrix.m20 = Matrix4x4.identity.m20;
		m_Matrix.m21 = Matrix4x4.identity.m21;
		m_Matrix.m22 = Matrix4x4.identity.m22;
		m_Matrix.m23 = Matrix4x4.identity.m23;
		
		m_Matrix.m30 = Matrix4x4.identity.m20;
		m_Matrix.m31 = Matrix4x4.identity.m21;
		m_Matrix.m32 = Matrix4x4.identity.m22;
		m_Matrix.m33 = Matrix4x4.identity.m23;
		
		// The position goes in with its axes reordered: x stays, the second row takes minus z and
		// the third takes y, so a child at (1, 2, 3) gets (1, -3, 2).
		m_Matrix.m03 = vMesh.transform.position.x;
		m_Matrix.m13 = -vMesh.transform.position.z;
		m_Matrix.m23 = vMesh.transform.position.y;
		
		// The transform is set once before the loop, so every frame gets the same offset.
		m_pCombine[0].transform = m_Matrix;
		
		for (int i = 0; i < pMeshDead_0.Length; i++)
		{
			m_pCombine[0].mesh = pMeshDead_0[i];
			
			pRet[i] = new Mesh();
			
			// With a single entry, CombineMeshes writes a transformed copy of that frame into the
			// new mesh.
			pRet[i].CombineMeshes(m_pCombine);
		}
		return pRet;
	}
	
	/// <summary>
	/// Bakes one clip for one child of m_Monster. It returns null when no child is named Bone or
	/// when the Animation under m_Monster has no state for ClipToBake; otherwise it returns one
	/// world-offset mesh per frame.
	/// </summary>
	private Mesh[] Bake( string ClipToBake, string Bone )
	{
		if( m_Monster.transform.FindChild(Bone) == null )
		{
			return null;
		}
		
		GameObject t_Object = m_Monster.transform.FindChild(Bone).gameObject;

		m_skinnedMeshRenderer = t_Object.GetComponent<SkinnedMeshRenderer>();

		Animation animation = m_Monster.GetComponentInChildren<Animation>();

		AnimationState animationState = animation[ClipToBake];

		if (animationState == null)
		{
			return null;
		}

		// StopAll keeps other clips from weighting the samples, and resetting the time makes
		// baking start at the first frame.
		animation.Play(ClipToBake, PlayMode.StopAll);
		animationState.time = 0;
		
		float pTimePerFrame = 1.0f / 30;

		// The frame count is the clip length times 30, rounded to nearest: a 1 s clip gives 30.5,
		// truncated to 30, and a 0.62 s clip gives 19.1, so 19. A zero-length clip gives an empty
		// array.
		int NumSnapshots = (int) (animationState.length / pTimePerFrame + 0.5);
		
		Mesh[] vlst = new Mesh[NumSnapshots];
		
		for( int t_iTemp = 0; t_iTemp < NumSnapshots; t_iTemp++ )
		{
			Mesh NewMesh = new Mesh();
			
			// Sample poses the bones at the current time so that BakeMesh captures the deformed
			// vertices into the fresh mesh.
			animation.Sample();
			
			m_skinnedMeshRenderer.BakeMesh( NewMesh );

			vlst[t_iTemp] = NewMesh;

			animationState.time += pTimePerFrame;

			// Stepping by 1/30 s can run past the end, so the time is held at the clip length.
			if( animationState.time > animationState.length )
			{
				animationState.time = animationState.length;
			}
		}
		
		animation.Stop();
		
		// The offset copies are built from the raw frames, so they must be made before those
		// frames are cleared.
		Mesh[] pReturn = ShiftMeshs( vlst, t_Object );
		
		DestoryMeshList(vlst);
		
		vlst = null;

		return pReturn;
	}

	/// <summary>
	/// Merges two frame arrays index by index into new meshes with identity transforms, which keeps
	/// the positions set in ShiftMeshs. The result has as many frames as the first array, and the
	/// second must be at least as long. In Bake both arrays come from the same clip, so their
	/// counts match.
	/// </summary>
	private Mesh[] CombineMeshs( Mesh[] pMeshDead_0, Mesh[] pMeshDead_1 )
	{
		Mesh[] pRet = new Mesh[pMeshDead_0.Length];

		for( int t_iTemp = 0; t_iTemp < pMeshDead_0.Length; t_iTemp++ )
		{
			m_pCombine2[0].mesh = pMeshDead_0[t_iTemp];
			m_pCombine2[1].mesh = pMeshDead_1[t_iTemp];
			m_pCombine2[0].transform = Matrix4x4.identity;
			m_pCombine2[1].transform = Matrix4x4.identity;
			
			pRet[t_iTemp] = new Mesh();
			pRet[t_iTemp].CombineMeshes(m_pCombine2);
		}
		
		return pRet;
	}

	/// <summary>
	/// Bakes ClipToBake for every child named in pBoneNormal and merges them into one mesh per
	/// frame. An empty list returns null. Missing children are skipped, and the first child
	/// actually found becomes the base. For children A, B and C with B missing, each result frame
	/// is A's frame merged with C's; if no child is found, the result is null.
	/// </summary>
	private Mesh[] Bake( string ClipToBake, string[] pBoneNormal )
	{
		if (pBoneNormal.Length <= 0)
		{
			return null;
		}

		//************************第一个要被合并的mesh****************************
		Mesh[] t_VisableMesh = Bake( ClipToBake, pBoneNormal[0] );
		//************************************************************************
	
		int t_iTemp;

		for( t_iTemp = 1; t_iTemp < pBoneNormal.Length; t_iTemp++ )
		{
			Mesh[] t_NoVisableMesh = Bake( ClipToBake, pBoneNormal[t_iTemp] );

			if (t_NoVisableMesh == null)
			{
				continue;
			}

			if (t_VisableMesh == null)
			{
				t_VisableMesh = t_NoVisableMesh;
				continue;
			}

			// After each merge both inputs are cleared, because the merged array holds its own new
			// meshes.
			Mesh[] t_Temp = CombineMeshs( t_VisableMesh, t_NoVisableMesh );
			DestoryMeshList(t_VisableMesh);
			t_VisableMesh = null;
			DestoryMeshList(t_NoVisableMesh);
			t_NoVisableMesh = null;
			t_VisableMesh = t_Temp;
		}
		
		return t_VisableMesh;
	}
	
	/// <summary>
	/// Clears every baked array and nulls its field; arrays never baked are null and pass through
	/// DestoryMeshList untouched. It then drops the combine buffers and uninitialises
	/// m_Vector2Braker if Init created it.
	/// </summary>
	public void UnInit()
	{
		DestoryMeshList(m_pMeshIdle);
		m_pMeshIdle = null;
		DestoryMeshList(m_pMeshRun);
		m_pMeshRun = null;
		DestoryMeshList(m_pMeshWalk);
		m_pMeshWalk = null;
		DestoryMeshList(m_pMeshRoll);
		m_pMeshRoll = null;
		DestoryMeshList(m_pMeshDaodi);
		m_pMeshDaodi = null;
		
		DestoryMeshList(m_pMeshGongji1);
		m_pMeshGongji1 = null;
		DestoryMeshList(m_pMeshGongji2);
		m_pMeshGongji2 = null;
		DestoryMeshList(m_pMeshGongji3);
		m_pMeshGongji3 = null;
		DestoryMeshList(m_pMeshGongji4);
		m_pMeshGongji4 = null;
		DestoryMeshList(m_pMeshGongji5);
		m_pMeshGongji5 = null;
		
		DestoryMeshList(m_pMeshShouji);
		m_pMeshShouji = null;
		DestoryMeshList(m_pMeshShouji1);
		m_pMeshShouji1 = null;
		DestoryMeshList(m_pMeshShouji2);
		m_pMeshShouji2 = null;
		DestoryMeshList(m_pMeshShouji3);
		m_pMeshShouji3 = null;
		
		DestoryMeshList(m_pMeshWeak);
		m_pMeshWeak = null;
		DestoryMeshList(m_pMeshWeakOut);
		m_pMeshWeakOut = null;
		DestoryMeshList(m_pMeshBackWalk);
		m_pMeshBackWalk = null;
		
		//*******************************死亡序列***************************

		DestoryMeshList(m_pMeshDead1);
		m_pMeshDead1 = null;
		DestoryMeshList(m_pMeshDead2);
		m_pMeshDead2 = null;
		DestoryMeshList(m_pMeshDead3);
		m_pMeshDead3 = null;

		DestoryMeshList(m_pMeshQinnaF);
		m_pMeshQinnaF = null;

		DestoryMeshList(m_pMeshQinna_c);
		m_pMeshQinna_c = null;
		DestoryMeshList(m_pMeshQinna_c_Dead);
		m_pMeshQinna_c_Dead = null;

		DestoryMeshList(m_pMeshQinna1_c);
		m_pMeshQinna1_c = null;
		DestoryMeshList(m_pMeshQinna1_c_Dead);
		m_pMeshQinna1_c_Dead = null;

		DestoryMeshList(m_pMeshQinna2_c);
		m_pMeshQinna2_c = null;
		DestoryMeshList(m_pMeshQinna2_c_Dead);
		m_pMeshQinna2_c_Dead = null;

		DestoryMeshList(m_pMeshQinna_e);
		m_pMeshQinna_e = null;
		DestoryMeshList(m_pMeshQinna_e_Dead);
		m_pMeshQinna_e_Dead = null;

		DestoryMeshList(m_pMeshQinna1_e);
		m_pMeshQinna1_e = null;
		DestoryMeshList(m_pMeshQinna1_e_Dead);
		m_pMeshQinna1_e_Dead = null;

		DestoryMeshList(m_pMeshQinna2_e);
		m_pMeshQinna2_e = null;
		DestoryMeshList(m_pMeshQinna2_e_Dead);
		m_pMeshQinna2_e_Dead = null;

		DestoryMeshList(m_pMeshQinna_j);
		m_pMeshQinna_j = null;
		DestoryMeshList(m_pMeshQinna_j_Dead);
		m_pMeshQinna_j_Dead = null;

		DestoryMeshList(m_pMeshQinna1_j);
		m_pMeshQinna1_j = null;
		DestoryMeshList(m_pMeshQinna1_j_Dead);
		m_pMeshQinna1_j_Dead = null;

		DestoryMeshList(m_pMeshQinna2_j);
		m_pMeshQinna2_j = null;
		DestoryMeshList(m_pMeshQinna2_j_Dead);
		m_pMeshQinna2_j_Dead = null;
		//*****************************************************************
		
		DestoryMeshList(m_pMeshSkill1);
		m_pMeshSkill1 = null;
		DestoryMeshList(m_pMeshSkill2);
		m_pMeshSkill2 = null;
		DestoryMeshList(m_pMeshSkill3);
		m_pMeshSkill3 = null;
		DestoryMeshList(m_pMeshSkill4);
		m_pMeshSkill4 = null;
		
		
		DestoryMeshList(m_pMeshHorseIdle);
		m_pMeshHorseIdle = null;
		DestoryMeshList(m_pMeshHorseRun);
		m_pMeshHorseRun = null;
		DestoryMeshList(m_pMeshHorseUp);
		m_pMeshHorseUp = null;
		DestoryMeshList(m_pMeshHorseDown);
		m_pMeshHorseDown = null;
		DestoryMeshList(m_pMeshHorseGongji1);
		m_pMeshHorseGongji1 = null;
		DestoryMeshList(m_pMeshHorseGongji2);
		m_pMeshHorseGongji2 = null;
		
		m_pCombine = null;
		m_pCombine2 = null;

		if (m_Vector2Braker != null)
		{
			m_Vector2Braker.UnInit();
		}
	}
	
	/// <summary>
	/// Bakes the monster clips from vMonster with pBoneNormal. It does not bake idle, gun, daodi,
	/// gongji2 to gongji5, skill3, skill4, qinna-f or the horse clips, so those fields keep their
	/// existing values, which are null on a new instance.
	/// </summary>
	public void Init(GameObject vMonster,  GameObject vMonster2, string[] pBoneNormal, string[] pBonedead01, string[] pBonedead02, string[] pBonedead03, string[] pBonedead04)
	{
		m_Monster = vMonster;

		m_pMeshRun = Bake("run", pBoneNormal);
		m_pMeshWalk = Bake("walk", pBoneNormal);

		m_pMeshGongji1 = Bake("gongji1", pBoneNormal);
		
		
		m_pMeshShouji1 = Bake("shouji1", pBoneNormal);
		m_pMeshShouji2 = Bake("shouji2", pBoneNormal);
		m_pMeshShouji3 = Bake("shouji3", pBoneNormal);
		
		
		m_pMeshSkill1 = Bake("skill1", pBoneNormal);
		m_pMeshSkill2 = Bake("skill2", pBoneNormal);
		
		m_pMeshBackWalk = Bake("back-walk", pBoneNormal);
		m_pMeshWeak = Bake("weak", pBoneNormal);
		m_pMeshWeakOut = Bake("weakout", pBoneNormal);
		
		// When vMonster2 is present, all three death clips are baked from it with pBonedead04, and
		// m_Monster is restored afterwards so that the vector baker below is set up from vMonster.
		// Otherwise dead1 to dead3 each use their own bone list from vMonster.
		if (vMonster2)
		{
			m_Monster = vMonster2;
			m_pMeshDead1 = Bake("dead1", pBonedead04);
			m_pMeshDead2 = Bake("dead2", pBonedead04);
			m_pMeshDead3 = Bake("dead3", pBonedead04);
			m_Monster = vMonster;
		}
		else
		{
			m_pMeshDead1 = Bake("dead1", pBonedead01);
			m_pMeshDead2 = Bake("dead2", pBonedead02);
			m_pMeshDead3 = Bake("dead3", pBonedead03);
		}
		
		m_pMeshQinna_c = Bake("qinna_c", pBoneNormal);
		m_pMeshQinna_c_Dead = Bake("qinna_c-dead", pBoneNormal);
		m_pMeshQinna1_c = Bake("qinna1_c", pBoneNormal);
		m_pMeshQinna1_c_Dead = Bake("qinna1_c-dead", pBoneNormal);
		m_pMeshQinna2_c = Bake("qinna2_c", pBoneNormal);
		m_pMeshQinna2_c_Dead = Bake("qinna2_c-dead", pBoneNormal);

		m_pMeshQinna_e = Bake("qinna_e", pBoneNormal);
		m_pMeshQinna_e_Dead = Bake("qinna_e-dead", pBoneNormal);
		m_pMeshQinna1_e = Bake("qinna1_e", pBoneNormal);
		m_pMeshQinna1_e_Dead = Bake("qinna1_e-dead", pBoneNormal);
		m_pMeshQinna2_e = Bake("qinna2_e", pBoneNormal);
		m_pMeshQinna2_e_Dead = Bake("qinna2_e-dead", pBoneNormal);

		m_pMeshQinna_j = Bake("qinna_j", pBoneNormal);
		m_pMeshQinna_j_Dead = Bake("qinna_j-dead", pBoneNormal);
		m_pMeshQinna1_j = Bake("qinna1_j", pBoneNormal);
		m_pMeshQinna1_j_Dead = Bake("qinna1_j-dead", pBoneNormal);
		m_pMeshQinna2_j = Bake("qinna2_j", pBoneNormal);
		m_pMeshQinna2_j_Dead = Bake("qinna2_j-dead", pBoneNormal);


		
		// The vector baker is created only here, so GetVector2ByName needs Init to have run.
		m_Vector2Braker = new cs_Vector2_braker();
		m_Vector2Braker.Init(m_Monster);
	}

	/// <summary>
	/// Bakes the role clips from vRole. With blHorseWeapon set, only the six horse clips are baked
	/// and the other fields stay as they were. Role clip names differ from the monster ones: gun
	/// fills m_pMeshRoll, shouji fills m_pMeshShouji1 and dead fills m_pMeshDead1, and
	/// GetMeshByName maps those names to the same fields. No vector baker is created here.
	/// </summary>
	public void InitRole(GameObject vRole, string[] pBoneNormal, bool blHorseWeapon)
	{
		m_Monster = vRole;

		if (!blHorseWeapon)
		{
			m_pMeshIdle = Bake("idle", pBoneNormal);
			m_pMeshRun = Bake("run", pBoneNormal);

			m_pMeshGongji1 = Bake("gongji1", pBoneNormal);
			m_pMeshGongji2 = Bake("gongji2", pBoneNormal);
			m_pMeshGongji3 = Bake("gongji3", pBoneNormal);
			m_pMeshGongji4 = Bake("gongji4", pBoneNormal);
			m_pMeshGongji5 = Bake("gongji5", pBoneNormal);
			
			m_pMeshSkill1 = Bake("skill1", pBoneNormal);
			m_pMeshSkill2 = Bake("skill2", pBoneNormal);
			m_pMeshSkill3 = Bake("skill3", pBoneNormal);
			m_pMeshSkill4 = Bake("skill4", pBoneNormal);
			
			m_pMeshRoll = Bake("gun", pBoneNormal);
			
			m_pMeshShouji1 = Bake("shouji", pBoneNormal);
			
			m_pMeshDaodi = Bake("daodi", pBoneNormal);
			
			m_pMeshDead1 = Bake("dead", pBoneNormal);

			m_pMeshQinnaF = Bake("qinna-f", pBoneNormal);

			m_pMeshQinna_c = Bake("qinna_c", pBoneNormal);
			m_pMeshQinna1_c = Bake("qinna1_c", pBoneNormal);
			m_pMeshQinna2_c = Bake("qinna2_c", pBoneNormal);

			m_pMeshQinna_e = Bake("qinna_e", pBoneNormal);
			m_pMeshQinna1_e = Bake("qinna1_e", pBoneNormal);
			m_pMeshQinna2_e = Bake("qinna2_e", pBoneNormal);

			m_pMeshQinna_j = Bake("qinna_j", pBoneNormal);
			m_pMeshQinna1_j = Bake("qinna1_j", pBoneNormal);
			m_pMeshQinna2_j = Bake("qinna2_j", pBoneNormal);
		}

		m_pMeshHorseIdle = Bake("horse-idle", pBoneNormal);
		m_pMeshHorseRun = Bake("horse-run", pBoneNormal);
		m_pMeshHorseUp = Bake("horse-up", pBoneNormal);
		m_pMeshHorseDown = Bake("horse-down", pBoneNormal);
		m_pMeshHorseGongji1 = Bake("horse-gongji1", pBoneNormal);			
		m_pMeshHorseGongji2 = Bake("horse-gongji2", pBoneNormal);
	}
	
	/// <summary>
	/// Maps a clip name to its baked array with string.Compare, a culture-sensitive, case-sensitive
	/// match, testing the names in order. The shouji/shouji1 and dead/dead1 pairs share one array.
	/// The returned array is null when its clip was never baked or was missing.
	/// </summary>
	public Mesh[] GetMeshByName( string vName )
	{
		if (string.Compare(vName, "run")==0)
		{
			return m_pMeshRun;
		}
		else if(string.Compare(vName, "idle")==0)
		{
			return m_pMeshIdle;
		}
		else if (string.Compare(vName, "walk")==0)
		{
			return m_pMeshWalk;
		}
		else if (string.Compare(vName, "gun")==0)
		{
			return m_pMeshRoll;
		}
		else if (string.Compare(vName, "daodi")==0)
		{
			return m_pMeshDaodi;
		}
		else if (string.Compare(vName, "shouji")==0||string.Compare(vName, "shouji1")==0)
		{
			return m_pMeshShouji1;
		}
		else if (string.Compare(vName, "shouji2")==0)
		{
			return m_pMeshShouji2;
		}
		else if (string.Compare(vName, "shouji3")==0)
		{
			return m_pMeshShouji3;
		}
		else if (string.Compare(vName, "skill1")==0)
		{
			return m_pMeshSkill1;
		}
		else if (string.Compare(vName, "skill2")==0)
		{
			return m_pMeshSkill2;
		}
		else if( string.Compare(vName, "skill3")==0 )
		{
			return m_pMeshSkill3;
		}
		else if( string.Compare(vName, "skill4")==0 )
		{
			return m_pMeshSkill4;
		}
		else if (string.Compare(vName, "back-walk")==0)
		{
			return m_pMeshBackWalk;
		}
		else if (string.Compare(vName, "weak")==0)
		{
			return m_pMeshWeak;
		}
		else if (string.Compare(vName, "weakout")==0)
		{
			return m_pMeshWeakOut;
		}
		//*********************死亡mesh*********************
		else if( string.Compare(vName,"dead")==0 ||string.Compare(vName,"dead1")==0 )
		{
			return m_pMeshDead1;
		}
		else if( string.Compare(vName,"dead2")==0 )
		{
			return m_pMeshDead2;
		}
		else if( string.Compare(vName,"dead3")==0 )
		{
			return m_pMeshDead3;
		}
		else if( string.Compare(vName,"qinna-f")==0 )
		{
			return m_pMeshQinnaF;
		}
		else if( string.Compare(vName, "qinna_c") == 0)
		{
			return m_pMeshQinna_c;
		}
		else if( string.Compare(vName, "qinna_c-dead") == 0)
		{
			return m_pMeshQinna_c_Dead;
		}
		else if( string.Compare(vName, "qinna1_c") == 0)
		{
			return m_pMeshQinna1_c;
		}
		else if( string.Compare(vName, "qinna1_c-dead") == 0)
		{
			return m_pMeshQinna1_c_Dead;
		}
		else if( string.Compare(vName, "qinna2_c") == 0)
		{
			return m_pMeshQinna2_c;
		}
		else if( string.Compare(vName, "qinna2_c-dead") == 0)
		{
			return m_pMeshQinna2_c_Dead;
		}
		else if( string.Compare(vName, "qinna_e") == 0)
		{
			return m_pMeshQinna_e;
		}
		else if( string.Compare(vName, "qinna_e-dead") == 0)
		{
			return m_pMeshQinna_e_Dead;
		}
		else if( string.Compare(vName, "qinna1_e") == 0)
		{
			return m_pMeshQinna1_e;
		}
		else if( string.Compare(vName, "qinna1_e-dead") == 0)
		{
			return m_pMeshQinna1_e_Dead;
		}
		else if( string.Compare(vName, "qinna2_e") == 0)
		{
			return m_pMeshQinna2_e;
		}
		else if( string.Compare(vName, "qinna2_e-dead") == 0)
		{
			return m_pMeshQinna2_e_Dead;
		}
		else if( string.Compare(vName, "qinna_j") == 0)
		{
			return m_pMeshQinna_j;
		}
		else if( string.Compare(vName, "qinna_j-dead") == 0)
		{
			return m_pMeshQinna_j_Dead;
		}
		else if( string.Compare(vName, "qinna1_j") == 0)
		{
			return m_pMeshQinna1_j;
		}
		else if( string.Compare(vName, "qinna1_j-dead") == 0)
		{
			return m_pMeshQinna1_j_Dead;
		}
		else if( string.Compare(vName, "qinna2_j") == 0)
		{
			return m_pMeshQinna2_j;
		}
		else if( string.Compare(vName, "qinna2_j-dead") == 0)
		{
			return m_pMeshQinna2_j_Dead;
		}

		//*********************************************************
		else if (string.Compare(vName,"gongji1")==0)
		{
			return m_pMeshGongji1;
		}	
		else if (string.Compare(vName,"gongji2")==0)
		{
			return m_pMeshGongji2;
		}
		else if (string.Compare(vName,"gongji3")==0)
		{
			return m_pMeshGongji3;
		}
		else if( string.Compare(vName,"gongji4")==0 )
		{
			return m_pMeshGongji4;
		}
		else if( string.Compare(vName,"gongji5")==0 )
		{
			return m_pMeshGongji5;
		}
		else if( string.Compare(vName,"horse-idle")==0 )
		{
			return m_pMeshHorseIdle;
		}
		else if( string.Compare(vName,"horse-run")==0 )
		{
			return m_pMeshHorseRun;
		}
		else if( string.Compare(vName,"horse-up")==0 )
		{
			return m_pMeshHorseUp;
		}
		else if( string.Compare(vName,"horse-down")==0 )
		{
			return m_pMeshHorseDown;
		}
		else if( string.Compare(vName,"horse-gongji1")==0 )
		{
			return m_pMeshHorseGongji1;
		}
		else if( string.Compare(vName,"horse-gongji2")==0 )
		{
			return m_pMeshHorseGongji2;
		}

		// Every unmatched name ends up here, including null and Run with a capital letter; after
		// InitRole alone this array is null.
		return m_pMeshWalk;
	}

	/// <summary>
	/// Delegates to the vector baker, which stays null after InitRole alone.
	/// </summary>
	public cs_Vector2[] GetVector2ByName( string vName )
	{
		return m_Vector2Braker.GetVector2ByName(vName);
	}
	
}

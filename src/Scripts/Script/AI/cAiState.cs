/*
 * Per-frame command generators for a partial cAiState: each takes the current frame count and
 * either returns the shared m_AiCommand, returns null for no new command this frame, or switches
 * state and delegates. m_iStartFrames == -1 marks a state's first call, and later calls compare
 * elapsed frames against m_iMinFrames. A switch sets m_AiStateMachineId, calls InitAiState and
 * then runs m_pFnGenerator for the same frame, so the switch still yields a result this frame. The
 * Th, Mh, Md and Mc generators check for hits first. The Rm generators also feed player input
 * through ProcessInput, which marks every non-null input END once read.
 */
using UnityEngine;

public partial class cAiState
{
	private cAiCommand GeneratorThBackWalk01(int vFrames)
	{
		// A hit takes priority over every movement decision, even on the state's first frame; a
		// non-null result means BeHittedCommon has already handled the state change.
		cAiCommand cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.TH_HITTED01, new cAiState.FnGenerator(this.GeneratorThHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		// On the first call the start frame is recorded and the destination refreshed, and no
		// decision is made until the next frame.
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.UpdateDest();
			return this.m_AiCommand;
		}
		// The state is left only when all three conditions hold: more than m_iMinFrames frames
		// have elapsed, the unit is out of back-walk range, and its animation has stopped. For
		// example, with start 100 and m_iMinFrames 30, frame 130 keeps backing off (30 is not >
		// 30), while frame 131 can switch to state 194.
		if (vFrames - this.m_iStartFrames > this.m_iMinFrames && this.m_csAiCommand.m_FnIsBackWalkRange() == 0 && this.m_csAiCommand.m_FnIsAnimationStop() != 0)
		{
			// The state id is set before InitAiState, and the generator runs only after both, so
			// the new state starts from its own first-frame branch in this same frame.
			this.m_AiStateMachineId.Set(194);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		this.UpdateDest();
		this.m_AiCommand.m_AiCommandID = AI_COMMAND.BACKWALK;
		return this.m_AiCommand;
	}

	private cAiCommand GeneratorThHitted01(int vFrames)
	{
		return this.GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.TH_RUN01, AI_STATE_MACHINE_ID.TH_HITTED01, new cAiState.FnGenerator(this.GeneratorThHitted01));
	}

	private cAiCommand GeneratorMhInto01(int vFrames)
	{
		cAiCommand cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MH_HITTED01, new cAiState.FnGenerator(this.GeneratorMhHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		if (this.m_iStartFrames == -1)
		{
			// Turning toward the enemy happens once, on the first frame only, together with the
			// INTO command.
			this.m_csAiCommand.m_FnLookatEnemy();
			this.m_iStartFrames = vFrames;
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.INTO;
			return this.m_AiCommand;
		}
		// While the intro time has not run out, null is returned, so the INTO command issued on
		// the first frame is not repeated each frame.
		if (vFrames - this.m_iStartFrames > this.m_iMinFrames)
		{
			this.m_AiStateMachineId.Set(131);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		return null;
	}

	private cAiCommand GeneratorMhRun01(int vFrames)
	{
		cAiCommand cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MH_HITTED01, new cAiState.FnGenerator(this.GeneratorMhHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.UpdateDest();
			return this.m_AiCommand;
		}
		// An attack is chosen only when an attack is castable and more than m_iMinFrames frames
		// have passed. With start 50 and m_iMinFrames 20, frame 70 still runs (elapsed 20 is not >
		// 20), and frame 71 with an attack available switches to 134.
		if (this.m_csAiCommand.m_FnCastAttackEnable(this.m_AiCommand.m_Index) == 0 || vFrames - this.m_iStartFrames <= this.m_iMinFrames)
		{
			// The switch to 132 needs the target in walk range while the current animation is
			// still playing; otherwise the unit keeps running toward a refreshed destination.
			if (this.m_csAiCommand.m_FnIsWalkRange() != 0 && this.m_csAiCommand.m_FnIsAnimationStop() == 0)
			{
				this.m_AiStateMachineId.Set(132);
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
			this.UpdateDest();
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.RUN;
		}
		else
		{
			this.m_AiStateMachineId.Set(134);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		return this.m_AiCommand;
	}

	private cAiCommand GeneratorMhWalk01(int vFrames)
	{
		cAiCommand cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MH_HITTED01, new cAiState.FnGenerator(this.GeneratorMhHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.UpdateDest();
			return this.m_AiCommand;
		}
		// This uses the same attack gate as the run generator; only when that gate blocks an
		// attack are the range checks below tried.
		if (this.m_csAiCommand.m_FnCastAttackEnable(this.m_AiCommand.m_Index) == 0 || vFrames - this.m_iStartFrames <= this.m_iMinFrames)
		{
			// Leaving walk range only takes effect once the animation has stopped, and that check
			// comes before the back-walk check, so being out of walk range wins if both apply.
			if (this.m_csAiCommand.m_FnIsWalkRange() == 0 && this.m_csAiCommand.m_FnIsAnimationStop() != 0)
			{
				this.m_AiStateMachineId.Set(131);
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
			// Being too close moves the unit into state 133, which GeneratorMhBackWalk01 leaves
			// again through 132.
			if (this.m_csAiCommand.m_FnIsBackWalkRange() != 0)
			{
				this.m_AiStateMachineId.Set(133);
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
			this.UpdateDest();
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;
		}
		else
		{
			this.m_AiStateMachineId.Set(134);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		return this.m_AiCommand;
	}

	private cAiCommand GeneratorMhBackWalk01(int vFrames)
	{
		cAiCommand cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MH_HITTED01, new cAiState.FnGenerator(this.GeneratorMhHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.UpdateDest();
			return this.m_AiCommand;
		}
		// This uses the same exit rule as the Th back-walk: enough elapsed frames, out of
		// back-walk range, and animation stopped.
		if (vFrames - this.m_iStartFrames > this.m_iMinFrames && this.m_csAiCommand.m_FnIsBackWalkRange() == 0 && this.m_csAiCommand.m_FnIsAnimationStop() != 0)
		{
			this.m_AiStateMachineId.Set(132);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		this.UpdateDest();
		this.m_AiCommand.m_AiCommandID = AI_COMMAND.BACKWALK;
		return this.m_AiCommand;
	}

	private cAiCommand GeneratorMhAttack01(int vFrames)
	{
		// The follow-up state passed here is MH_RUN01, together with this family's hitted id and
		// generator.
		return this.GeneratorAttackCommonEx(vFrames, AI_STATE_MACHINE_ID.MH_RUN01, AI_STATE_MACHINE_ID.MH_HITTED01, new cAiState.FnGenerator(this.GeneratorMhHitted01));
	}

	private cAiCommand GeneratorMhHitted01(int vFrames)
	{
		// The hitted generator passes itself as its own re-entry generator, so a further hit while
		// staggered restarts the same handler.
		return this.GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MH_RUN01, AI_STATE_MACHINE_ID.MH_HITTED01, new cAiState.FnGenerator(this.GeneratorMhHitted01));
	}

	private cAiCommand GeneratorMdRun01(int vFrames)
	{
		cAiCommand cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MD_HITTED01, new cAiState.FnGenerator(this.GeneratorMdHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.UpdateDest();
			return this.m_AiCommand;
		}
		// The same attack gate as the Mh run applies, but the target ids are 137 and 139.
		if (this.m_csAiCommand.m_FnCastAttackEnable(this.m_AiCommand.m_Index) == 0 || vFrames - this.m_iStartFrames <= this.m_iMinFrames)
		{
			if (this.m_csAiCommand.m_FnIsWalkRange() != 0 && this.m_csAiCommand.m_FnIsAnimationStop() == 0)
			{
				this.m_AiStateMachineId.Set(137);
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
			this.UpdateDest();
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.RUN;
		}
		else
		{
			this.m_AiStateMachineId.Set(139);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		return this.m_AiCommand;
	}

	private cAiCommand GeneratorMdWalk01(int vFrames)
	{
		cAiCommand cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MD_HITTED01, new cAiState.FnGenerator(this.GeneratorMdHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.UpdateDest();
			return this.m_AiCommand;
		}
		// This mirrors the Mh walk logic with target ids 136, 138 and 139.
		if (this.m_csAiCommand.m_FnCastAttackEnable(this.m_AiCommand.m_Index) == 0 || vFrames - this.m_iStartFrames <= this.m_iMinFrames)
		{
			if (this.m_csAiCommand.m_FnIsWalkRange() == 0 && this.m_csAiCommand.m_FnIsAnimationStop() != 0)
			{
				this.m_AiStateMachineId.Set(136);
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
			if (this.m_csAiCommand.m_FnIsBackWalkRange() != 0)
			{
				this.m_AiStateMachineId.Set(138);
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
			this.UpdateDest();
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;
		}
		else
		{
			this.m_AiStateMachineId.Set(139);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		return this.m_AiCommand;
	}

	private cAiCommand GeneratorMdBackWalk01(int vFrames)
	{
		cAiCommand cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MD_HITTED01, new cAiState.FnGenerator(this.GeneratorMdHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.UpdateDest();
			return this.m_AiCommand;
		}
		// Exit requires elapsed frames above m_iMinFrames, no back-walk range, and a stopped
		// animation.
		if (vFrames - this.m_iStartFrames > this.m_iMinFrames && this.m_csAiCommand.m_FnIsBackWalkRange() == 0 && this.m_csAiCommand.m_FnIsAnimationStop() != 0)
		{
			this.m_AiStateMachineId.Set(137);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		this.UpdateDest();
		this.m_AiCommand.m_AiCommandID = AI_COMMAND.BACKWALK;
		return this.m_AiCommand;
	}

	private cAiCommand GeneratorMdAttack01(int vFrames)
	{
		return this.GeneratorAttackCommonEx(vFrames, AI_STATE_MACHINE_ID.MD_RUN01, AI_STATE_MACHINE_ID.MD_HITTED01, new cAiState.FnGenerator(this.GeneratorMdHitted01));
	}

	private cAiCommand GeneratorMdHitted01(int vFrames)
	{
		return this.GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MD_RUN01, AI_STATE_MACHINE_ID.MD_HITTED01, new cAiState.FnGenerator(this.GeneratorMdHitted01));
	}

	private cAiCommand GeneratorMcInto01(int vFrames)
	{
		cAiCommand cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MC_HITTED01, new cAiState.FnGenerator(this.GeneratorMcHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		if (this.m_iStartFrames == -1)
		{
			this.m_csAiCommand.m_FnLookatEnemy();
			this.m_iStartFrames = vFrames;
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.INTO;
			return this.m_AiCommand;
		}
		// After the intro window, the Mc family moves to 142, the same id its walk and back-walk
		// states use.
		if (vFrames - this.m_iStartFrames > this.m_iMinFrames)
		{
			this.m_AiStateMachineId.Set(142);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		return null;
	}

	private cAiCommand GeneratorMcWalk01(int vFrames)
	{
		cAiCommand cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MC_HITTED01, new cAiState.FnGenerator(this.GeneratorMcHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.UpdateDest();
			return this.m_AiCommand;
		}
		if (this.m_csAiCommand.m_FnCastAttackEnable(this.m_AiCommand.m_Index) == 0 || vFrames - this.m_iStartFrames <= this.m_iMinFrames)
		{
			// Both the out-of-range case and the back-walk case go to 142, so for Mc they differ
			// only in which test fires first.
			if (this.m_csAiCommand.m_FnIsWalkRange() == 0 && this.m_csAiCommand.m_FnIsAnimationStop() != 0)
			{
				this.m_AiStateMachineId.Set(142);
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
			if (this.m_csAiCommand.m_FnIsBackWalkRange() != 0)
			{
				this.m_AiStateMachineId.Set(142);
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
			this.UpdateDest();
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;
		}
		else
		{
			this.m_AiStateMachineId.Set(144);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		return this.m_AiCommand;
	}

	private cAiCommand GeneratorMcBackWalk01(int vFrames)
	{
		cAiCommand cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MC_HITTED01, new cAiState.FnGenerator(this.GeneratorMcHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.UpdateDest();
			return this.m_AiCommand;
		}
		// The exit rule matches the other back-walk generators, but while it stays here this state
		// issues a WALK command rather than BACKWALK.
		if (vFrames - this.m_iStartFrames > this.m_iMinFrames && this.m_csAiCommand.m_FnIsBackWalkRange() == 0 && this.m_csAiCommand.m_FnIsAnimationStop() != 0)
		{
			this.m_AiStateMachineId.Set(142);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		this.UpdateDest();
		this.m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;
		return this.m_AiCommand;
	}

	private cAiCommand GeneratorMcAttack01(int vFrames)
	{
		// The Mc family passes MC_WALK01 as the follow-up state, where the Mh and Md families pass
		// their RUN01 state.
		return this.GeneratorAttackCommonEx(vFrames, AI_STATE_MACHINE_ID.MC_WALK01, AI_STATE_MACHINE_ID.MC_HITTED01, new cAiState.FnGenerator(this.GeneratorMcHitted01));
	}

	private cAiCommand GeneratorMcHitted01(int vFrames)
	{
		return this.GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MC_WALK01, AI_STATE_MACHINE_ID.MC_HITTED01, new cAiState.FnGenerator(this.GeneratorMcHitted01));
	}

	/// <summary>
	/// Reads one pending input and tries to turn it into a state switch. If it is handled, the
	/// result of the new state's generator is returned. If it is not handled, null is returned.
	/// Every non-null input is marked END before returning, on both the handled and the ignored
	/// paths, so it is consumed exactly once.
	/// </summary>
	private cAiCommand ProcessInput(int vFrames)
	{
		cAiCommand input = this.m_csAiCommand.m_FnGetInput();
		if (input == null)
		{
			return null;
		}
		switch (input.m_AiCommandID)
		{
		case AI_COMMAND.CAST_SKILL:
			if (this.m_csAiCommand.m_FnCastSkillEnable(input.m_Index) != 0)
			{
				// Skill state ids are laid out from 174 by skill index: index 0 gives 174 and
				// index 3 gives 177, which is the id GeneratorRmAttack01 uses after checking skill
				// 3.
				this.m_AiStateMachineId.Set(174 + input.m_Index);
				this.InitAiState();
				input.m_AiCommandID = AI_COMMAND.END;
				return this.m_pFnGenerator(vFrames);
			}
			break;
		case AI_COMMAND.SPECIALATTACK:
			if (this.m_csAiCommand.m_FnCastSpecialAttackEnable(0) != 0)
			{
				this.m_AiStateMachineId.Set(173);
				this.InitAiState();
				input.m_AiCommandID = AI_COMMAND.END;
				return this.m_pFnGenerator(vFrames);
			}
			break;
		case AI_COMMAND.FINGER_TAP:
		{
			int iHandled = 0;
			// A double tap, where m_TabCount is 2, tries a roll before anything else; if the roll
			// is not allowed, the tap is treated like a single tap.
			if (input.m_TabCount == 2 && this.m_csAiCommand.m_FnCastRollEnable(0) != 0)
			{
				this.m_AiStateMachineId.Set(179);
				iHandled = 1;
			}
			if (iHandled == 0)
			{
				AI_STATE_MACHINE_ID eStateId = (AI_STATE_MACHINE_ID)this.m_AiStateMachineId.Get();
				// During an attack or special attack a tap does not change state; it only
				// redirects the current action and returns m_AiCommand with m_Index reset to -1.
				if (eStateId == AI_STATE_MACHINE_ID.RM_ATTACK01 || eStateId == AI_STATE_MACHINE_ID.RM_SPECIALATTACK01)
				{
					if (eStateId == AI_STATE_MACHINE_ID.RM_SPECIALATTACK01)
					{
						Transform transform = this.m_csAiCommand.m_FnGetTransform();
						this.m_AiCommand.m_DestPos = transform.position;
						// For the special attack the tap offset from the unit is scaled by 50 on x
						// and z. A unit at (0,_,0) tapped at (1,_,2) gets the destination
						// (50,_,100), while y keeps the unit's own height.
						this.m_AiCommand.m_DestPos.x = this.m_AiCommand.m_DestPos.x + (input.m_DestPos.x - transform.position.x) * 50f;
						this.m_AiCommand.m_DestPos.z = this.m_AiCommand.m_DestPos.z + (input.m_DestPos.z - transform.position.z) * 50f;
					}
					else
					{
						this.m_AiCommand.m_DestPos = input.m_DestPos;
					}
					input.m_AiCommandID = AI_COMMAND.END;
					this.m_AiCommand.m_Index = -1;
					return this.m_AiCommand;
				}
				// A tap while hit cannot start a run; it is dropped and marked END at the bottom
				// of the method.
				if (eStateId != AI_STATE_MACHINE_ID.RM_HITTED01 && this.m_csAiCommand.m_FnRunEnable(0) != 0)
				{
					this.m_AiStateMachineId.Set(170);
					iHandled = 1;
				}
			}
			if (iHandled != 0)
			{
				// For both the roll and the run, the destination is copied from the tap before
				// InitAiState and before the generator reads it.
				this.m_AiCommand.m_DestPos = input.m_DestPos;
				this.InitAiState();
				input.m_AiCommandID = AI_COMMAND.END;
				return this.m_pFnGenerator(vFrames);
			}
			break;
		}
		case AI_COMMAND.FINGER_SWIPE:
			if (this.m_csAiCommand.m_FnCastChargeEnable(1) != 0)
			{
				this.m_AiCommand.m_DestPos = input.m_DestPos;
				this.m_AiStateMachineId.Set(178);
				this.InitAiState();
				input.m_AiCommandID = AI_COMMAND.END;
				return this.m_pFnGenerator(vFrames);
			}
			break;
		case AI_COMMAND.FINGER_TAP_HORSE:
		{
			int iHorseHandled = 0;
			// A double tap tries horse skill 1 first. If that is not allowed, a horse run is
			// tried, and if neither is allowed the input is dropped by the break.
			if (input.m_TabCount == 2 && this.m_csAiCommand.m_FnCastHorseSkillEnable(1) != 0)
			{
				this.m_AiStateMachineId.Set(186);
				iHorseHandled = 1;
			}
			if (iHorseHandled == 0)
			{
				if (this.m_csAiCommand.m_FnHorseRunEnable(0) == 0)
				{
					break;
				}
				this.m_AiStateMachineId.Set(184);
			}
			this.m_AiCommand.m_DestPos = input.m_DestPos;
			this.InitAiState();
			input.m_AiCommandID = AI_COMMAND.END;
			return this.m_pFnGenerator(vFrames);
		}
		case AI_COMMAND.FINGER_SWIPE_HORSE:
			if (this.m_csAiCommand.m_FnCastHorseSkillEnable(0) != 0)
			{
				this.m_AiStateMachineId.Set(185);
				this.m_AiCommand.m_DestPos = input.m_DestPos;
				this.InitAiState();
				input.m_AiCommandID = AI_COMMAND.END;
				return this.m_pFnGenerator(vFrames);
			}
			break;
		case AI_COMMAND.HORSE_UP:
			if (this.m_csAiCommand.m_FnHorseUpEnable(0) != 0)
			{
				this.m_AiStateMachineId.Set(181);
				this.InitAiState();
				input.m_AiCommandID = AI_COMMAND.END;
				return this.m_pFnGenerator(vFrames);
			}
			break;
		case AI_COMMAND.HORSE_DOWN:
			if (this.m_csAiCommand.m_FnHorseDownEnable(0) != 0)
			{
				// The dismount state depends on which command generator drives this unit. For any
				// m_ID other than these three, the state id is left as it was, but it is still
				// re-initialised and run.
				if (this.m_csAiCommand.m_ID == AI_COMMAND_GENERATOR_ID.ROLE_MANUAL)
				{
					this.m_AiStateMachineId.Set(182);
				}
				else if (this.m_csAiCommand.m_ID == AI_COMMAND_GENERATOR_ID.ROLE_FRIEND)
				{
					this.m_AiStateMachineId.Set(161);
				}
				else if (this.m_csAiCommand.m_ID == AI_COMMAND_GENERATOR_ID.ROLE_ARENA)
				{
					this.m_AiStateMachineId.Set(161);
				}
				this.InitAiState();
				input.m_AiCommandID = AI_COMMAND.END;
				return this.m_pFnGenerator(vFrames);
			}
			break;
		case AI_COMMAND.JUMPOUT:
			if (this.m_csAiCommand.m_FnJumpoutEnable(0) != 0)
			{
				this.m_AiStateMachineId.Set(147);
				this.InitAiState();
				input.m_AiCommandID = AI_COMMAND.END;
				return this.m_pFnGenerator(vFrames);
			}
			break;
		// The victory, flag and similar commands switch state with no enable check.
		case AI_COMMAND.VICTORY:
			this.m_AiStateMachineId.Set(187);
			this.InitAiState();
			input.m_AiCommandID = AI_COMMAND.END;
			return this.m_pFnGenerator(vFrames);
		case AI_COMMAND.VICTORY_LEVELUP:
			this.m_AiStateMachineId.Set(189);
			this.InitAiState();
			input.m_AiCommandID = AI_COMMAND.END;
			return this.m_pFnGenerator(vFrames);
		case AI_COMMAND.VICTORY_OUT:
			this.m_AiStateMachineId.Set(190);
			this.InitAiState();
			input.m_AiCommandID = AI_COMMAND.END;
			return this.m_pFnGenerator(vFrames);
		case AI_COMMAND.ROB_FLAG:
			this.m_AiStateMachineId.Set(191);
			this.InitAiState();
			input.m_AiCommandID = AI_COMMAND.END;
			return this.m_pFnGenerator(vFrames);
		case AI_COMMAND.ROB_FLAG_END:
			this.m_AiStateMachineId.Set(168);
			this.InitAiState();
			input.m_AiCommandID = AI_COMMAND.END;
			return this.m_pFnGenerator(vFrames);
		}
		// Unhandled or refused inputs are still consumed here, so a refused command is not retried
		// on the next frame.
		input.m_AiCommandID = AI_COMMAND.END;
		return null;
	}

	private cAiCommand GeneratorRmInto01(int vFrames)
	{
		// The intro has no hit or input check, so the unit cannot be interrupted until it moves to
		// 168 after m_iMinFrames.
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.INTO;
			return this.m_AiCommand;
		}
		if (vFrames - this.m_iStartFrames <= this.m_iMinFrames)
		{
			return null;
		}
		this.m_AiStateMachineId.Set(168);
		this.InitAiState();
		return this.m_pFnGenerator(vFrames);
	}

	private cAiCommand GeneratorRmIdle01(int vFrames)
	{
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.UpdateDest();
			return this.m_AiCommand;
		}
		// On later frames the checks run in this order: hit, then player input, then the automatic
		// run.
		cAiCommand cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.RM_HITTED01, new cAiState.FnGenerator(this.GeneratorRmHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		cAiCommand = this.ProcessInput(vFrames);
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		// The automatic run needs role AI enabled (exactly 1), a changed destination, and running
		// allowed. UpdateDest runs before InitAiState, so the new state starts with the fresh
		// destination.
		if (this.m_csAiCommand.m_FnRoleAiEnable(0) == 1 && this.IsDestChange() && this.m_csAiCommand.m_FnRunEnable(0) != 0)
		{
			this.m_AiStateMachineId.Set(170);
			this.UpdateDest();
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		this.UpdateDest();
		this.m_AiCommand.m_AiCommandID = AI_COMMAND.IDLE;
		return this.m_AiCommand;
	}

	private cAiCommand GeneratorRmHitted01(int vFrames)
	{
		// When the hit handling yields nothing, player input can still act during the stagger.
		return this.GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.RM_IDLE01, AI_STATE_MACHINE_ID.RM_HITTED01, new cAiState.FnGenerator(this.GeneratorRmHitted01)) ?? this.ProcessInput(vFrames);
	}

	private cAiCommand GeneratorRmRun01(int vFrames)
	{
		// The first frame returns m_AiCommand unchanged, keeping the destination and id set by
		// whoever switched into this state.
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			return this.m_AiCommand;
		}
		// Within the run window the unit first checks whether an attack is castable (172), then
		// whether it has reached the stopping range (171). Past m_iMinFrames it switches to 170.
		if (vFrames - this.m_iStartFrames <= this.m_iMinFrames)
		{
			if (this.m_csAiCommand.m_FnCastAttackEnable(this.m_AiCommand.m_Index) != 0)
			{
				this.m_AiStateMachineId.Set(172);
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
			if (this.m_csAiCommand.m_FnIsRunStopRange() != 0)
			{
				this.m_AiStateMachineId.Set(171);
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.RUN;
		}
		else
		{
			this.m_AiStateMachineId.Set(170);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		// Unlike the idle generator, input is processed before the hit check here, so a player
		// command outranks a hit while running.
		cAiCommand cAiCommand = this.ProcessInput(vFrames);
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.RM_HITTED01, new cAiState.FnGenerator(this.GeneratorRmHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		// The same re-path test as idle applies, so a moving target keeps redirecting the run.
		if (this.m_csAiCommand.m_FnRoleAiEnable(0) == 1 && this.IsDestChange() && this.m_csAiCommand.m_FnRunEnable(0) != 0)
		{
			this.m_AiStateMachineId.Set(170);
			this.UpdateDest();
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		return this.m_AiCommand;
	}

	private cAiCommand GeneratorRmRunAfter01(int vFrames)
	{
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			return this.m_AiCommand;
		}
		// During the window only an attack can interrupt; otherwise null is returned, so no new
		// command is issued. After the window the state moves to 168.
		if (vFrames - this.m_iStartFrames <= this.m_iMinFrames)
		{
			if (this.m_csAiCommand.m_FnCastAttackEnable(this.m_AiCommand.m_Index) != 0)
			{
				this.m_AiStateMachineId.Set(172);
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
		}
		else
		{
			this.m_AiStateMachineId.Set(168);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		cAiCommand cAiCommand = this.ProcessInput(vFrames);
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.RM_HITTED01, new cAiState.FnGenerator(this.GeneratorRmHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		return null;
	}

	private cAiCommand GeneratorRmAttack01(int vFrames)
	{
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.ATTACK;
			return this.m_AiCommand;
		}
		// A castable attack restarts the attack chain through 172 on any frame after the first.
		if (this.m_csAiCommand.m_FnCastAttackEnable(this.m_AiCommand.m_Index) != 0)
		{
			this.m_AiStateMachineId.Set(172);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		if (this.m_csAiCommand.m_FnIsAnimationStop() != 0)
		{
			this.m_AiStateMachineId.Set(170);
			this.InitAiState();
			// When the animation ends, the unit runs to a point 5 units along its facing on x and
			// z. A unit at (2,0,3) facing (0,0,1) targets (2,0,8). The destination is written
			// after InitAiState and before the new generator reads it.
			Transform transform = this.m_csAiCommand.m_FnGetTransform();
			this.m_AiCommand.m_DestPos = transform.position;
			this.m_AiCommand.m_DestPos.x = this.m_AiCommand.m_DestPos.x + transform.forward.x * 5f;
			this.m_AiCommand.m_DestPos.z = this.m_AiCommand.m_DestPos.z + transform.forward.z * 5f;
			return this.m_pFnGenerator(vFrames);
		}
		cAiCommand cAiCommand = this.ProcessInput(vFrames);
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		cAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.RM_HITTED01, new cAiState.FnGenerator(this.GeneratorRmHitted01));
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		// The automatic skill choice only runs with role AI enabled and when the current attack is
		// not a QTE attack.
		if (this.m_csAiCommand.m_FnRoleAiEnable(0) == 1 && this.m_csAiCommand.m_FnIsQteAttack() == 0)
		{
			// Both automatic choices share one cooldown: more than 300 frames since
			// m_i32LastSkillEnableFrame, and only on every fourth frame of the state. With start
			// 100, frames 104 and 108 are checked but 105 is not. Skill 3 needs more than 4
			// enemies within 8 units.
			if (vFrames - this.m_i32LastSkillEnableFrame > 300 && (vFrames - this.m_iStartFrames & 3) == 0 && this.m_csAiCommand.m_FnGetEnemyNum(8f) > 4 && this.m_csAiCommand.m_FnCastSkillEnable(3) != 0)
			{
				this.m_i32LastSkillEnableFrame = vFrames;
				this.m_AiStateMachineId.Set(177);
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
			// The charge needs at least one enemy within 6 units. Because both branches update
			// m_i32LastSkillEnableFrame, firing either one blocks the other for the next 300
			// frames.
			if (vFrames - this.m_i32LastSkillEnableFrame > 300 && (vFrames - this.m_iStartFrames & 3) == 0 && this.m_csAiCommand.m_FnGetEnemyNum(6f) > 0 && this.m_csAiCommand.m_FnCastChargeEnable(0) != 0)
			{
				this.m_i32LastSkillEnableFrame = vFrames;
				this.m_AiStateMachineId.Set(178);
				Transform transform = this.m_csAiCommand.m_FnGetTransform();
				this.m_AiCommand.m_DestPos = transform.position;
				this.m_AiCommand.m_DestPos.x = this.m_AiCommand.m_DestPos.x + transform.forward.x * 5f;
				this.m_AiCommand.m_DestPos.z = this.m_AiCommand.m_DestPos.z + transform.forward.z * 5f;
				this.InitAiState();
				return this.m_pFnGenerator(vFrames);
			}
		}
		return null;
	}

	private cAiCommand GeneratorRmSpecialAttack01(int vFrames)
	{
		if (this.m_iStartFrames == -1)
		{
			// On entry the special attack aims 50 units ahead along the unit's facing on x and z.
			this.m_iStartFrames = vFrames;
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.SPECIALATTACK;
			Transform transform = this.m_csAiCommand.m_FnGetTransform();
			this.m_AiCommand.m_DestPos = transform.position;
			this.m_AiCommand.m_DestPos.x = this.m_AiCommand.m_DestPos.x + transform.forward.x * 50f;
			this.m_AiCommand.m_DestPos.z = this.m_AiCommand.m_DestPos.z + transform.forward.z * 50f;
			return this.m_AiCommand;
		}
		// If the special attack is castable again, the state is restarted through 173.
		if (this.m_csAiCommand.m_FnCastSpecialAttackEnable(this.m_AiCommand.m_Index) != 0)
		{
			this.m_AiStateMachineId.Set(173);
			this.InitAiState();
			return this.m_pFnGenerator(vFrames);
		}
		if (this.m_csAiCommand.m_FnIsAnimationStop() != 0)
		{
			this.m_AiStateMachineId.Set(168);
			this.InitAiState();
			Transform transform = this.m_csAiCommand.m_FnGetTransform();
			this.m_AiCommand.m_DestPos = transform.position;
			this.m_AiCommand.m_DestPos.x = this.m_AiCommand.m_DestPos.x + transform.forward.x * 5f;
			this.m_AiCommand.m_DestPos.z = this.m_AiCommand.m_DestPos.z + transform.forward.z * 5f;
			return this.m_pFnGenerator(vFrames);
		}
		cAiCommand cAiCommand = this.ProcessInput(vFrames);
		if (cAiCommand != null)
		{
			return cAiCommand;
		}
		// With role AI on, the unit is re-aimed every frame: its offset to the destination
		// transform is scaled by 50. If that transform is the unit's own, it aims 50 units along
		// its facing instead, because the offset would be zero.
		if (this.m_csAiCommand.m_FnRoleAiEnable(0) == 1)
		{
			Transform transform = this.m_csAiCommand.m_FnGetTransform();
			Transform transform2 = this.m_csAiCommand.m_FnGetDestTransform();
			this.m_AiCommand.m_DestPos = transform.position;
			if (transform == transform2)
			{
				this.m_AiCommand.m_DestPos.x = this.m_AiCommand.m_DestPos.x + transform.forward.x * 50f;
				this.m_AiCommand.m_DestPos.z = this.m_AiCommand.m_DestPos.z + transform.forward.z * 50f;
			}
			else
			{
				this.m_AiCommand.m_DestPos.x = this.m_AiCommand.m_DestPos.x + (transform2.position.x - transform.position.x) * 50f;
				this.m_AiCommand.m_DestPos.z = this.m_AiCommand.m_DestPos.z + (transform2.position.z - transform.position.z) * 50f;
			}
			// The updated m_AiCommand is returned each frame, so the caller receives the new aim;
			// without role AI, null is returned and the earlier aim stays.
			return this.m_AiCommand;
		}
		return null;
	}

	private cAiCommand GeneratorRmSkillCommon(int vFrames)
	{
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
			return this.m_AiCommand;
		}
		// For the rest of the skill window nothing is emitted, so the CAST_SKILL from the first
		// frame plays out. After it, the unit runs 5 units ahead through 170.
		if (vFrames - this.m_iStartFrames <= this.m_iMinFrames)
		{
			return null;
		}
		this.m_AiStateMachineId.Set(170);
		this.InitAiState();
		Transform transform = this.m_csAiCommand.m_FnGetTransform();
		this.m_AiCommand.m_DestPos = transform.position;
		this.m_AiCommand.m_DestPos.x = this.m_AiCommand.m_DestPos.x + transform.forward.x * 5f;
		this.m_AiCommand.m_DestPos.z = this.m_AiCommand.m_DestPos.z + transform.forward.z * 5f;
		return this.m_pFnGenerator(vFrames);
	}

	private cAiCommand GeneratorRmCharge01(int vFrames)
	{
		if (this.m_iStartFrames == -1)
		{
			this.m_iStartFrames = vFrames;
			this.m_AiCommand.m_AiCommandID = AI_COMMAND.CHARGE;
			return this.m_AiCommand;
		}
		if (vFrames - this.m_iStartFrames <= this.m_iMinFrames)
		{
			// m_FnCastCatchEnable returns 0 for no catch or a one-based catch index. A return of 2
			// sets m_Index to 1 and uses catch 1's frame count.
			int num = this.m_csAiCommand.m_FnCastCatchEnable(0);
			if (num != 0)
			{
				this.m_AiStateMachineId.Set(180);
				this.InitAiState();
				this.m_AiCommand.m_Index = num - 1;
				// This is assigned after InitAiState, so the catch length replaces any
				// m_iMinFrames value from re-initialisation before the catch generator runs.
				this.m_iMinFrames = this.m_csAiCommand.m_FnGetCatchFrames(num - 1);
				return this.m_pFnGenerator(vFrames);
			}
			return null;
		}
		else
		{
			// After a charge with no catch, the unit runs 5 units along its facing, the same way
			// the attack and skill states end.
			this.m_AiStateMachineId.Set(170);
			this.InitAiState();
			Transform transform = this.m_csAiCommand.m_FnGetTransform();
			this.m_AiCommand.m_DestPos = transform.position;
			this.m_AiCommand.m_DestPos.x = this.m_AiCommand.m_DestPos.x + transform.forward.x * 5f;
			this.m_AiCommand.m_DestPos.z = this.m_AiCommand.m_DestPos.z + transform.forward.z * 5f;
			return this.m_pFnGenerator(vFrames);
		}
	}
}

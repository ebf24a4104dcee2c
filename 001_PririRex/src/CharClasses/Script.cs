/*
 * Runs the script lines stored on an animation key frame, applying each command in order to the
 * owning character. DoScript finds the frame through the character's definition and then walks its
 * lines. The commands change animation, movement, flags, stats, goto targets, sound or AI
 * controller. A taken jump, or an explode push, raises a flag that ends the walk before the next
 * line, so later lines in that frame do not run. ChoseAnimation swaps idle and hit for their
 * flying variants before handing the name to SetAnim.
 */
using PririRex.AI;

namespace PririRex.CharClasses
{
	class Script
	{
		private Character character;			// parent object
		
		// basic constructor
		public Script(Character character)
		{
			this.character = character;
		}
		
		// execute the command in the given animation and keyframe
		public void DoScript(int animIdx, int keyFrameIdx)
		{
			// get the character definition
			CharDef charDef = character.ChDefinition;
			
			// get the animation
			Animation anim = charDef.Animations[animIdx];

			// get the current key frame
			KeyFrame keyFrame = anim.KeyFrames[keyFrameIdx];

			// default to first command
			ScriptLine scriptLine = keyFrame.script[0];

			// if its changed, we dont want to go 
			// on with script
			bool breakOnder = false;
				
			// The stop flag is tested at the top of each pass rather than inside the switch. The
			// command that raised it therefore finishes, and only the lines after it are dropped.
			for (int i = 0; i < keyFrame.Scripts.Length; i++)
			{
				// for breaking out of script
				if (breakOnder)
					return;
					
				scriptLine = keyFrame.script[i];
					
				// Empty slots in the frame's script are passed over, so a frame can hold gaps
				// between commands.
				if (scriptLine != null)  //redundency
					{
						switch (scriptLine.Command)
						{
							// SetAnim and ChoseAnim both raise weaponFlag before changing
							// animation. SParam carries the animation name.
							case Commands.SetAnim:
								character.weaponFlag = true;
								character.SetAnim(scriptLine.SParam);
								break;

							case Commands.ChoseAnim:
								character.weaponFlag = true;
								ChoseAnimation(scriptLine.SParam);
								break;

							// Goto sets the character's current key frame to IParam and ends this
							// frame's script.
							case Commands.Goto:
								character.AnimFrame = scriptLine.IParam;
								breakOnder = true;
								break;
								
							// Each If...Goto case jumps like Goto only when its flag on the
							// character is set. Otherwise the walk moves on to the next line.
							case Commands.IfUpGoto:
								if (character.keyUp)
								{
									character.AnimFrame = scriptLine.IParam;
									breakOnder = true;
								}
								break;
								
							case Commands.IfDownGoto:
								if (character.keyDown)
								{
									character.AnimFrame = scriptLine.IParam;
									breakOnder = true;
								}
								break;
								
							// As coded, the letter cases read these flags: A reads keyJump, B
							// reads keyFind, X reads keySecondary and Y reads keyAttack.
							case Commands.IfAGoto:
								if (character.keyJump)
								{
									character.AnimFrame = scriptLine.IParam;
									breakOnder = true;
								}
								break;
								
							case Commands.IfBGoto:
								if (character.keyFind)
								{
									character.AnimFrame = scriptLine.IParam;
									breakOnder = true;
								}
								break;
								
							case Commands.IfXGoto:
								if (character.keySecondary)
								{
									character.AnimFrame = scriptLine.IParam;
									breakOnder = true;
								}
								break;
								
							case Commands.IfYGoto:
								if (character.keyAttack)
								{
									character.AnimFrame = scriptLine.IParam;
									breakOnder = true;
								}
								break;

                            case Commands.IfGlideGoto:
                                if (character.keyGlide)
                                {
                                    character.AnimFrame = scriptLine.IParam;
                                    breakOnder = true;
                                }
                                break;
                            // AddExplodeTraj adds the character's explode direction to its
                            // trajectory only when GuffPower is at least 1. It then ends the
                            // script the same way a taken jump does.
                            case Commands.AddExplodeTraj:
                                if (character.GuffPower >= 1)
                                {
                                    character.Trajectory += character.ExplodeDirection();
                                    breakOnder = true;
                                }
                                break;
                                
							// IfSkillGoto takes two parameters: IParam is the minimum CharLevel
							// and IParam2 is the target frame. For example, with IParam 3 and
							// IParam2 12, a level 3 or higher character jumps to frame 12 and a
							// level 2 character carries on.
							case Commands.IfSkillGoto:
                                if (character.CharLevel >= scriptLine.IParam)
                                {
                                    character.AnimFrame = scriptLine.IParam2;
                                    breakOnder = true;
                                }
								break;
								
                           case Commands.Float:
								character.floating = true;
								break;
								
							case Commands.UnFloat:
								character.floating = false;
								break;
										
							case Commands.Slide:
								character.Slide(scriptLine.IParam);
								break;
								
							// Backup reuses Slide with the distance negated, so IParam 50 becomes
							// Slide(-50).
							case Commands.Backup:
								character.Slide(-scriptLine.IParam);
								break;
								
							case Commands.SetJump:	// param 1 = jump speed				
								character.SetJump(scriptLine.IParam);
								break;

                            case Commands.SetGlide:	// param 1 = Glide speed				
								character.SetGlide(scriptLine.IParam);
								break;

							// JoyMove sets horizontal speed from the held direction, and left wins
							// when both are held. With neither held, the X trajectory keeps its
							// previous value.
							case Commands.JoyMove:
								if(character.keyLeft)
									character.Trajectory.X = - character.Speed;
								else if(character.keyRight)
									character.Trajectory.X = character.Speed;
								break;
								
							case Commands.ClearKeys:
								character.PressedKey = PressedKeys.None;
								break;
								
							// ---------------------------- goto's
							case Commands.SetUpperGoto:
								// GotoGoal slots as written by these commands: 1 is upper, 2 is
								// lower, 3 is attack, and 4 to 6 are secondary. SetSecUpGoto sets
								// slot 5 alone and SetSecDownGoto sets slot 6 alone.
								character.GotoGoal[1] = scriptLine.IParam;
								break;
								
							case Commands.SetLowerGoto:
								character.GotoGoal[2] = scriptLine.IParam;
								break;
								
							case Commands.SetAtkGoto:
								character.GotoGoal[3] = scriptLine.IParam;
								break;

							// SetAnyGoto writes the same target into slots 1, 2 and 3.
							case Commands.SetAnyGoto:
								character.GotoGoal[1] = scriptLine.IParam;
								character.GotoGoal[2] = scriptLine.IParam;
								character.GotoGoal[3] = scriptLine.IParam;
								break;
								
							// SetSecondaryGoto writes the same target into slots 4, 5 and 6.
							case Commands.SetSecondaryGoto:
								character.GotoGoal[4] = scriptLine.IParam;
								character.GotoGoal[5] = scriptLine.IParam;
								character.GotoGoal[6] = scriptLine.IParam;
								break;
								
							case Commands.SetSecUpGoto:
								character.GotoGoal[5] = scriptLine.IParam;
								break;
								
							case Commands.SetSecDownGoto:
								character.GotoGoal[6] = scriptLine.IParam;
								break;

                            // SParam names the audio cue to play.
                            case Commands.PlaySound:
                                Audio.Sound.PlayCue(scriptLine.SParam);
                                break;

                            case Commands.Ethereal:
                                character.Etheral = true;
                                break;

                            case Commands.Charger:
                                character.Charger = true;
                                break;
                                
							case Commands.Solid:
								// Solid is the counterpart of Ethereal and clears the same Etheral
								// flag.
								character.Etheral = false;
								break;
								
							case Commands.Speed:
								character.Speed = scriptLine.IParam;
								break;
                                
                            // A run speed set while the animation named "init" is playing is also
                            // stored as MyNormalRunSpeed. Only that animation sets the baseline.
                            case Commands.SetRunSpeed:
                                character.RunSpeed = scriptLine.IParam;
                                if (character.AnimName == "init")
                                    character.MyNormalRunSpeed = scriptLine.IParam;
                                break;
                                
							case Commands.PowerEffect:
								character.InitialisePowerEffect(scriptLine.IParam);
								break;
								
							case Commands.HP:
								// Sets both current and maximum hit points to IParam.
								character.HP = character.MHP = scriptLine.IParam;
								break;
								
							case Commands.DamageBonus:
								character.CharStrengthBonus = scriptLine.IParam;
								break;
								
							case Commands.SetLevel:
								character.CharLevel = scriptLine.IParam;
								break;
								
							case Commands.IfDyingGoto:
								// Only HP below zero counts as dying. An HP of exactly zero
								// triggers neither IfDyingGoto nor DeathCheck.
								if(character.HP < 0)
								{
									character.AnimFrame = scriptLine.IParam;
									breakOnder = true;
								}
								break;
								
							case Commands.DeathCheck:
								if(character.HP < 0)
								{
									character.KillMe();
								}
								break;
								
							case Commands.KillMe:
								character.KillMe();
								break;
								
							case Commands.NoLifty:
								character.NoLifty = true;
								break;

                            case Commands.Flyer:
                                character.Flyer = true;
                                break;

							// Picks the AI controller by the name in SParam. Any name not listed
							// falls back to Gnome.
							case Commands.AI:
								switch (scriptLine.SParam)
								{
									case "gnome":
                                        character.Ai = new Gnome();
										break;

                                    case "gnomecharger":
                                        character.Ai = new GnomeCharger();
                                        break;

                                    case "fairy":
                                        character.Ai = new Fairy();
                                        break;

                                    case "spidron":
                                        character.Ai = new Spidron();
                                        break;

                                    case "faun":
                                        character.Ai = new Faun();
                                        break;

                                    default:
										character.Ai = new Gnome();
										break;
								}
							break;
								
						}
					}
				}
		}
		/// <summary>
		/// Replaces "idle" with "flyidle" and "hit" with "flyhit", but only for a Flyer whose State
		/// is Air. Any other name, or a flyer that is not in the air, reaches SetAnim unchanged.
		/// </summary>
		private void ChoseAnimation(string AnimName)
		{
            if (AnimName == "idle")
            {
                if (character.Flyer)
                {
                    if (character.State == CharState.Air)
                        AnimName = "flyidle";
                }
            }

            if (AnimName == "hit")
            {
                if (character.Flyer)
                {
                    if (character.State == CharState.Air)
                        AnimName = "flyhit";
                }
            }

            character.SetAnim(AnimName);
		}
	}
}

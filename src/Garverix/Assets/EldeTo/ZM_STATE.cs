/*
 * Names client states for login, login failure, role creation and entering the game world; NONE is
 * 0.
 */
using UnityEngine;

public enum ZM_STATE
{
    NONE = 0,
    LOGINING,
    LOGIN_FAIL,
    ROLE_CREATE,
    ENTER_GAMEWORLD,
}

#!/usr/bin/env python3
"""Writes the game's binary tables (../Resources/dbc_*.bytes, loaded by dbc through Resources.Load)
from the readable sources beside this script (dbc_*.json, one per table). Run by hand after editing a
source: `python3 make_tables.py` (CI doesn't run it); it writes the same bytes every time.

A source is {"layout": L, "first_id": N, "rows": R, "note": "..."}:
  layout    the row layout below, named after its reader (a ZM_TABLE_TYPE of cs_table_list, or the
            class that reads the table with cs_dbc_decoder)
  rows      a list (ids first_id, first_id+1, ...) or an object {id: row} whose missing ids between
            first_id and the highest id become empty rows (cs_table_list tables are dense: a row's
            index is its id - first_id)
  first_id  optional; default 0 for a list, the lowest id for an object
A row is {field: value}; a field left out is 0, "" or an empty list.

A table is: u16 row count, u32 first id, then the rows. Numbers are little-endian, strings a u16 byte
length and UTF-8. Field types: s, u8, u16, u32, f32; "u8*T" a u8 count then that many T; "3*T" three T;
"(u32,u16)" a tuple, written from a JSON list; "u32#" the u32 count of the list of that name that
comes later as "*T" (no count of its own)."""
import json, os, re, struct, sys

# cs_table_list (one `case ZM_TABLE_TYPE` each; the field names say what the getters of cs_table read)
LAYOUTS = {
    'EQUIP': 'name:s icon:s type_icon:s desc:s prefab:s prefab_sub:s shine:u32 color:u8 god_seal:u8 '
             'type:u8 evolve_to:u32 evolve_from:u32 materials:u8*u32 get_paths:u8*u32',
    'equip_quality': 'name:s color:u32',
    'EQUIPFRAGMENT': 'name:s icon:s desc:s prefab:s type_icon:s prefab_sub:s compose_id:u32 need_num:u16 '
                     'replace_num:u16 color:u16 sort:u16',
    'EQUIPCOMB': 'name:s desc:s combs:u8*u32',
    'MAINCHAR': 'name:s desc:s prefab:s feature:s power_share_url:s rank_share_url:s',
    'MONSTER': 'name:s desc:s prefab:s icon:s',
    'CARD': 'name:s desc:s fragments:u16 prob:u16',
    'CAMPAIGNNORMAL': 'name:s icon:s desc:s picture:s levels:u8*u32',
    'LEVELNORMAL': 'name:s icon:s scene:s drop1:u32 drop2:u32 drop3:u32 type:u8 task_progress:u32 '
                   'story_trigger:u32 friend_points:u32 role_level:u32 power:u32 level_type:u8 times:u8',
    'LEVELELITE': 'name:s icon:s scene:s drop1:u32 drop2:u32 drop3:u32 type:u8 story_trigger:u32 '
                  'friend_points:u32 role_level:u32 power:u32 level_type:u8',
    'LEVELGOD': 'name:s scene:s story_trigger:u32',
    'NAME': 'name:s',
    'HORSE_SKILL_EXP': 'name:s type:u32 exp:u32 prob:u32',
    'EQUIPGETPATH': 'name:s icon:s function:u32',
    'NAME_BATTLEATTR': 'name:s is_prob:u8',
    'SEARCH_COMB': 'name:s color:s drop:u32',
    'SKILL': 'name:s icon:s desc:s desc2:s desc3:s desc4:s desc5:s prefab:s',
    'FIGHTCOMB': 'combo:u32 duration:u32',
    'HORSE': 'name:s desc:s prefab:s prefab_sub:s share_url:s material_rmb:u32',
    'PASSIVESKILL': 'name:s desc:s desc2:s desc3:s desc4:s icon:s battle_icon:s',
    'HORSEMATERIAL': 'name:s icon:s type_icon:s desc:s prefab:s prefab_sub:s color:u32 shine:u32',
    'REWARDSYSTEMDROP': 'name:s icon:s desc:s desc2:s',
    'SEARCH': 'name:s icon:s large_icon:s',
    'EQUIPSET': 'quality:u32 desc:s name:s buff_desc:s',
    'EQUIPHANDBOOK': 'equip:u32 god_seal:u8 shine:u32',
    'REWARDSYSTEMTYPE': 'name:s sort:u16 display:u8 progress_max:u16',
    'MAINTASK': 'name:s desc:s desc2:s dialogue:s npc:u32 type:u32 role_level:u16',
    'TASKTYPE': 'function:u32 npc:u32',
    'CHEST': 'name:s prefab:s states:u8',
    'ICONINFO': 'name:s name_color:s desc:s icon:s type_icon:s color:u32 shine:u32 prefab:s prefab_sub:s '
                'little_icon:s',
    'FASHION': 'name:s desc:s icon:s icon_left:s icon_right:s share_url1:s share_url2:s share_url3:s '
               'price_desc:s state:u8 sort:u8 essence_rmb:u8*u32 tasks:u8*u32 skill_quality:u8',
    'FASHION_ESSENCE': 'name:s icon:s prefab:s type_icon:s prefab_sub:s color:u32 shine:u32',
    'AI_PARAM': 'type:u32 param1:u32 param2:u32 param3:u32',
    'RUNESTONE': 'name:s desc:s icon:s type_icon:s prefab:s prefab_sub:s shine:u32 color:u32 inlay_type:u32 '
                 'state:u8 attr_id:u32 need_exp:u32 hold_exp:u32',
    'RUNESTONEATTR': 'attrs:u32# need_equip_star:u32 color:u32 quality_desc:s attrs:*(u32,u32,u32,u32,u32)',
    'TARGET_SYSTEM': 'name:s icon:s desc:s progress_up:u16 progress_down:u16 state_up:u16 state_down:u16 '
                     'progress_desc:s',
    'CARAVAN': 'name:s model:s icon:s color:u32 time:u32 refresh_token:u32 coin:u32 medal:u32 assist_medal:u32',
    'DEFEATED_GUIDE': 'states:9*u8',
    'FUNCTION_PANEL': 'function:u32 icon:s',
    'HELP_CONFIG': 'text:s',
    'SoulSacrifice': 'name:s icon:s consume:u32 soul_return:u32',
    'SoulItem': 'name:s desc:s icon:s type_icon:s prefab:s soul_type:u32 color:u32 shine:u8',
    'SoulItemType': 'name:s',
    'Horoscope': 'name:s icon:s desc:s star_positions:6*u32',
    'StarPosition': 'soul_type:u32 soul_color:u32 soul_power:u32',
    'FASHIONTASK': 'name:s desc:s role_level:u16 power:u32 rmb:u32 type:u32',
    'FASHIONQUALITY': 'max_level:u16 levelup_prob:u16',
    'EquipMaterial': 'name:s desc:s icon:s prefab_sub:s type_icon:s prefab:s color:u32 shine:u32 exp:u32 '
                     'sell_price:u32 type:u32 materials:u8*u32 get_paths:u8*u32 place_level:u8 '
                     'decompose_frag:u32 attrs:u8*(u8,u32)',
    'ArenaShop': 'name:s prefab:s prefab_sub:s cost:u32 sort:u32 item:u32 discount_week:3*u8 discount_cost:u32',
    'HolyWeapon': 'name:s prefab:s prefab_sub:s role_suit:s color:u32 shine:u32',
    'ArenaRankReward': 'rank_upper:u32 items:u8*(u32,u32) career0:u8*(u32,u16) career1:u8*(u32,u16) '
                       'career2:u8*(u32,u16)',
    'Daily_Adventure': 'nick_name:s scene:s prefab_sub:s desc:s desc2:s icon:s desc3:s comb:u32 power:u32',
    'Emall': 'name:s prefab:s prefab_sub:s sort:u16',
    'VipPrerogative': 'times_desc:s prerogative_desc:s times_sort:s prerogative_sort:s',
    'PartyInstance': 'name:s scene:s icon:s power:u32',
    'WeekOsaDesc': 'sort:u32 name:s slogan:s content:s set_point:u32 time_desc:s value_desc:s',
    'MealGiftInfo': 'start_time:u32 end_time:u32 alert_time:s alert_title:s alert_desc:s',
    'EquipStar': 'stars:u32*(u8,u16)',
    'GuildDailyGift': 'items:u8*(u32,u32) career0:u8*(u32,u16) career1:u8*(u32,u16) career2:u8*(u32,u16)',
    'END_LESS_DESC': 'desc:s desc2:s money:u32 exp:u32 mount_point:u32 param4:u32 param5:u32',
    'MOUNT_FIGHT_DESC': 'desc:s desc2:s money:u32 exp:u32 mount_point:u32 param4:u32 param5:u32',
    # the tables read with cs_dbc_decoder (each reader's class states its layout at its top)
    'cs_city_table.layout': 'layout_id:u16 max_buttons:u16 button_width:f32 button_height:f32',
    'cs_city_table.function': 'function_id:u16 layout_id:u16 quest_progress:u32 position:u16 prefab:s '
                              'sprite:s title:s open_desc:s',
    'cs_city_table.small_function': 'flow_function_id:u16 quest_progress:u32 sprite:s title:s open_desc:s',
    'cs_ui_table': 'form:s function_id:u16 panel:s open_progress:u32 message_when_not_open:s',
    'cs_table_union.level': 'spell_upper_limit:u32',
    'cs_table_union.spell': 'spell:u8 level:u8 name:s icon:s need_guild_level:u8 points_cost:u32 attrs:u8*u32',
    'cs_table_npc': 'id:u32 name:s prefab:s born_point:s function_id:u32',
    'cs_table_ai': 'ai_id:u32 state:u8 sub_state:u8 condition1:u32 condition2:u32 condition3:u32 action:u32',
    'cs_table_random_name': 'first:s second:s last:s',
    'cs_story_battle_trigger_table': 'trigger_id:u16 story_id:u16 battle_phase:u8 attach_task:u8 can_skip:u8 set_point:u32',
    'cs_battle_guide_table': 'guide_id:u32 task_progress:u32 trigger:u8 param1:u32 param2:u32 delay:u16 target:s text:s set_point:u32',
    'cs_newbie_guide_table': 'paragraph_id:u32 task_progress:u32 target:s direction:u8 indication:u8 completion:u8 content:s',
    'cs_story_table': 'story:u16 unit:u16 active_type:u8 prev_action:u16 delay:u32 unit_type:u16 pos:3*f32 '
                      'rotation:3*f32 param1:s param2:s param3:s',
    'LocalNotificationTable': 'days:u16 time:s title:s content:s',
}
# cs_table_list reads one row less than these tables' count says
ONE_ROW_LESS = {'VipPrerogative', 'PartyInstance'}
SCALAR = {'u8': '<B', 'u16': '<H', 'u32': '<I', 'f32': '<f'}


def fields(layout):
    out = []
    for part in LAYOUTS[layout].split():
        name, kind = part.split(':', 1)
        out.append((name, kind))
    return out


def write_value(kind, value, out):
    if kind == 's':
        data = value.encode('utf-8')
        out += struct.pack('<H', len(data)) + data
    elif kind in SCALAR:
        out += struct.pack(SCALAR[kind], value)
    elif kind.startswith('('):
        kinds = kind[1:-1].split(',')
        if len(value) != len(kinds):
            raise ValueError('%r is not a %s' % (value, kind))
        for k, v in zip(kinds, value):
            write_value(k, v, out)
    else:
        m = re.match(r'^(\d+|u8|u16|u32)?\*(.+)$', kind)
        count, item = m.groups()
        if count and count.isdigit():
            if len(value) != int(count):
                raise ValueError('%r needs %s values' % (value, count))
        elif count:
            write_value(count, len(value), out)
        for v in value:
            write_value(item, v, out)


def empty(kind):
    fixed = re.match(r'^(\d+)\*', kind)
    return '' if kind == 's' else [0] * int(fixed.group(1)) if fixed else [] if '*' in kind else 0


def write_row(layout, row, out):
    known = dict(fields(layout))
    for name in row:
        if name not in known:
            raise ValueError('%s has no field %r' % (layout, name))
    for name, kind in fields(layout):
        if kind.endswith('#'):
            write_value(kind[:-1], len(row.get(name, [])), out)
        else:
            write_value(kind, row.get(name, empty(kind)), out)


def build(source):
    layout = source['layout']
    rows = source['rows']
    if isinstance(rows, dict):
        ids = sorted(int(k) for k in rows)
        first = source.get('first_id', ids[0] if ids else 0)
        if ids and ids[0] < first:
            raise ValueError('id %d is below first_id %d' % (ids[0], first))
        rows = [rows.get(str(i), {}) for i in range(first, ids[-1] + 1)] if ids else []
        # cs_table_list.GetTableBase takes an id below the row count for an index
        if first and len(rows) > first:
            raise ValueError('ids from %d need fewer than %d rows' % (first, first))
    else:
        first = source.get('first_id', 0)
    count = len(rows) + (1 if layout in ONE_ROW_LESS else 0)
    out = bytearray(struct.pack('<HI', count, first))
    for row in rows:
        write_row(layout, row, out)
    return bytes(out)


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    target = os.path.join(os.path.dirname(here), 'Resources')
    os.makedirs(target, exist_ok=True)
    for name in sorted(os.listdir(here)):
        if not name.endswith('.json'):
            continue
        with open(os.path.join(here, name), encoding='utf-8') as f:
            source = json.load(f)
        try:
            data = build(source)
        except (ValueError, KeyError, TypeError, struct.error) as e:
            sys.exit('%s: %s' % (name, e))
        with open(os.path.join(target, name[:-5] + '.bytes'), 'wb') as f:
            f.write(data)
    return 0


if __name__ == '__main__':
    sys.exit(main())

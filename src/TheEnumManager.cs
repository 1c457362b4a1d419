/*
 * The game's enums, in one place. The player's character is one kind under three names: hero and
 * character are aliases of player.
 */
public class TheEnumManager
{
    public enum KIND_OF_CHARACTER { player, hero = player, character = player, enemy_archer, enemy_magic, enemy_soldier }

    public enum KIND_OF_ITEM { weapon, shield, hat, outfit }

    public enum KIND_OF_ITEM_STRONG { weak, medium, strong }

    public enum KIND_OF_ARROW { normal, proximity }

    public enum WEAPON { weak_0, weak_1, medium_0, medium_1, strong_0, strong_1, fireball_yellow, fireball_blue, fireball_freeze, fireball_boss }

    public enum HAT { none, weak_0, medium_0, strong_0 }

    public enum SHIELD { none, weak_0, medium_0, strong_0 }

    public enum ARMOR { none, weak_0, medium_0, strong_0 }

    public enum SUPPORT { freeze, shield }

    public enum GAME_MODE { campain, nightmare }

    public enum IAP_PACKAGE { pack_FreeCoin, TripleCoin_Ads }

    public enum SPEED { slow, medium, fast }

    // The points MainCode_Gameplay.SetScore adds for each.
    public enum SCORE { hit_weapon = 5, hit_body = 10, kill_enemy = 30, headshot = 50 }

    // is_weapon: a flying arrow; body, head, shield: the parts of a character an arrow can strike;
    // used_weapon: an arrow that has struck.
    public enum COLLIDER { is_weapon, body, head, shield, used_weapon }

    public enum POOL
    {
        drop_item,
        eff_boss,
        effect_blood,
        effect_explosion_yellow,
        effect_explosion_Blue,
        effect_explosion_Freeze,
        effect_explosion_Boss,
        effect_freeze,
        effect_freeze_break,
        effect_smock,
        effect_text_score
    }
}

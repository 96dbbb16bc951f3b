/*
 * Fills the Resources table with what the game loads by path. Audio clips and face textures are
 * placeholders registered directly. The block, ball, effect and skill-item prefabs are built
 * inside the callback given to Engine.MakeAssets. A block prefab is made for each name in
 * BlockCreator.typeName, and two sounds are made for each name in ShootBall.typeName. Host.Boot
 * uses the layer numbers set here for its collision rules.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static GameHost.Build;

namespace GameHost
{
    /// <summary>
    /// The project's Resources folder: the prefabs the scripts load by path, and blank placeholder
    /// art and sound for the art and sound paths.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// Host.Boot makes balls ignore balls and piercing balls, and makes piercing balls ignore
        /// each other and blocks. Ordinary balls still hit blocks.
        /// </summary>
        public const int BlockLayer = 8, BallLayer = 9, PiercingLayer = 10;

        /// <summary>
        /// Registered under Audio/. The game/ entries land under Audio/game/.
        /// </summary>
        static readonly string[] Sounds =
        {
            "click", "spend-gold", "spend-gem", "scenechanger", "bgm-fight", "win", "faild", "level-upgrade", "open-chest",
            "blockDamage1", "blockDamage2", "hitShield", "base-ball-hit-wall", "game/monster-dead-01", "game/monster-dead-02",
            "game/monster-heal", "game/monster-shoot", "game/player-take-damage",
        };

        public static void Register()
        {
            foreach (var sound in Sounds) Resources.Register("Audio/" + sound, Clip(sound));
            // For a ball name X, the paths are Audio/skill/X-shoot and Audio/skill/X-hit.
            foreach (var ball in ShootBall.typeName)
            {
                Resources.Register("Audio/skill/" + ball + "-shoot", Clip(ball + "-shoot"));
                Resources.Register("Audio/skill/" + ball + "-hit", Clip(ball + "-hit"));
            }
            // Seven fixed face parts, plus eye and mouth 1 to 4, each with a _hit twin: 7 + 4 × 2
            // × 2 = 23 textures.
            foreach (var part in new[] { "hat_1", "hat_2", "hat_3", "face_1", "face_2", "face_3", "face_4" })
                Resources.Register("Random_face/block_normal_" + part, new Texture2D(64, 64));
            for (int i = 1; i <= 4; i++)
                foreach (var part in new[] { "eye_", "mouth_" })
                {
                    Resources.Register("Random_face/block_normal_" + part + i, new Texture2D(64, 64));
                    Resources.Register("Random_face/block_normal_" + part + i + "_hit", new Texture2D(64, 64));
                }
            Engine.MakeAssets(() =>
            {
                // One prefab per block name, registered as Prefabs/block_<name>. Ball registers
                // its own prefab, so its result is kept only where children are added.
                foreach (var type in BlockCreator.typeName) Resources.Register("Prefabs/block_" + type, Block(type));
                Ball("normal", typeof(BallCtr_normal));
                Ball("fireball", typeof(BallCtr_fireball));
                Ball("toxinball", typeof(BallCtr_toxin));
                Ball("electronicball", typeof(BallCtr_electronicball));
                Ball("blackholeball", typeof(BallCtr_blackhole));
                Ball("targetball", typeof(BallCtr_target));
                var blow = Ball("blowball", typeof(BallCtr_blowball));
                blow.GetComponent<BallCtr_blowball>().bomb3D = Make("bomb3D", blow.transform);
                var blade = Ball("bladeball", typeof(BallCtr_blade));
                blade.GetComponent<BallCtr_blade>().ball01 = Make("ball01", blade.transform);
                blade.GetComponent<BallCtr_blade>().ball02 = Make("ball02", blade.transform);
                // The blade child carries BallCtr_blade2 on a 0.3 trigger box.
                Trigger(Make("blade", blade.transform, typeof(BoxCollider2D), typeof(BallCtr_blade2)));
                // The damage ball's child, named ball, has its own Rigidbody2D, trigger box and
                // BallCtr_damageball2. The Ball call registers the parent, and its result is used
                // only as the parent transform.
                Trigger(Make("ball", Ball("damageball", typeof(BallCtr_damageball)).transform, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(BallCtr_damageball2)));

                // Effect prefabs with no components. Only the fireball explosion gets
                // FireInGround, and the player-damage effect gets a healthT text child.
                foreach (var vfx in new[] { "vfx_hit_normal", "vfx_toxin_blow", "vfx_blowball", "vfx_hit_blade", "vfx_hit_electronic", "vfx_electronic_line", "blackhole", "vfx_heal", "vfx_blockDisappear" })
                    Resources.Register("Prefabs/" + vfx, Make(vfx, null));
                Resources.Register("Prefabs/vfx_fireball_explode", Make("vfx_fireball_explode", null, typeof(FireInGround)));
                var damage = Make("vfx_blockDisappearDamagePlayer", null);
                Tmp("healthT", damage.transform);
                Resources.Register("Prefabs/vfx_blockDisappearDamagePlayer", damage);
                Resources.Register("Prefabs/skillDamageT", Ui("skillDamageT", null, typeof(TMPro.TextMeshProUGUI)));
                Resources.Register("Prefabs/enemyBullet", Make("enemyBullet", null, typeof(EnemyBullet)));
                Resources.Register("Prefabs/UI/Skill-Item", SkillItem());
            });
        }

        /// <summary>
        /// One second of mono audio: 44100 samples at 44100 Hz, not streamed.
        /// </summary>
        static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

        static void Trigger(GameObject go)
        {
            var c = go.GetComponent<BoxCollider2D>();
            c.size = new Vector2(0.3f, 0.3f);
            c.isTrigger = true;
        }

        /// <summary>A block: a solid box and a trigger box, the texts and bars BlockCtr finds, and a face.</summary>
        static GameObject Block(string type)
        {
            // The script is looked up by name in the Game assembly, so boss gives BlockCtr_boss.
            // Every block also carries BlockCtr itself.
            Type script = Type.GetType("BlockCtr_" + type + ", Game");
            var go = Ui("block_" + type, null, typeof(Canvas), typeof(BoxCollider2D), typeof(BoxCollider2D), typeof(BlockCtr), script);
            go.layer = BlockLayer;
            // The boss is two rows tall: 2.9 = 2 × 1.45, the row step that BlockCtr_boss.moveDown
            // moves by. The first box stays solid, and the second becomes the trigger.
            float size = type == "boss" ? 2.9f : 1.45f;
            var boxes = go.GetComponents<BoxCollider2D>();
            boxes[0].size = boxes[1].size = new Vector2(size, size);
            boxes[1].isTrigger = true;
            Add<Slider>("Slider", go.transform);
            Tmp("damageT", go.transform);
            Tmp("healthT", go.transform);
            Make("vfx_toxin", go.transform);
            Make("marker", go.transform);
            var pic = Make("pic", go.transform);
            // Every type but boss and chest gets a shield child. A chest returns here with no face
            // pictures under pic.
            if (type != "boss" && type != "chest") Make("shield", go.transform);
            if (type == "chest") return go;
            foreach (var part in new[] { "face", "beshock", "hat", "eye", "eye_hit", "mouth", "mouth_hit" }) Picture(part, pic.transform);
            return go;
        }

        static GameObject Ball(string kind, Type script)
        {
            // All balls share the 0.3 box and BallCtr, with the kind's script beside them. The
            // prefab registers itself as Prefabs/ball_<kind>.
            var go = Make("ball_" + kind, null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(BallCtr), script);
            go.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            // The blade and damage balls' bodies pass through blocks; their child triggers meet them.
            go.layer = kind == "bladeball" || kind == "damageball" ? PiercingLayer : BallLayer;
            if (kind == "bladeball" || kind == "damageball") Make("bladeMask", go.transform);
            Resources.Register("Prefabs/ball_" + kind, go);
            return go;
        }

        static GameObject SkillItem()
        {
            // Each field that SkillItemContainer reads is wired to a named child. The Upgrade
            // button calls item.Upgrade through a persistent listener, and Host's click Upgrade N
            // presses it.
            var go = Ui("Skill-Item", null, typeof(SkillItemContainer));
            var item = go.GetComponent<SkillItemContainer>();
            var t = go.transform;
            item.icon = Add<Image>("Icon", t);
            item.typeIcon = Add<Image>("TypeIcon", t);
            item.attack = Tmp("Attack", t).gameObject;
            item.nextLevel = Tmp("NextLevel", t).gameObject;
            item.upgradeGold = Tmp("UpgradeGold", t).gameObject;
            item.upgradeBtn = Button("Upgrade", t, item, "Upgrade").gameObject;
            item._name = Label("Name", t, "");
            item._description = Label("Description", t, "");
            item.note = Ui("Note", t);
            Label("Text", item.note.transform, "");
            item.canClickSprite = Art("canClick");
            item.notClickSprite = Art("notClick");
            return go;
        }
    }
}

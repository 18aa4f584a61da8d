/*
 * Crest sprite that plays the vanish effect when tapped and adds one to CommonData.SkillCrest,
 * capped at MaxSkillCrest. SpineManager taps it itself while IsMax is false.
 */
using UnityEngine;

//スキル紋章イベント
public class SkillCrest : TapDestroyObject
{
	//コンストラクタ
	public SkillCrest(Vector3 pos)
		: base(100)
	{
		//表示位置を設定
		WorldPos = pos;

		//スパイン生成
		CreateSpine(Id.Prefab.SPINE_SKILLSTONE, Color.black, Color.black);
		spine_.SetMotion(ID.MOTION.IDLE, true);
	}

	//生成
	public static SkillCrest Create(Vector3 pos)
	{
		return new SkillCrest(pos);
	}

	//タップイベント
	public override void Tap()
	{
		base.Tap();
		Complete();
	}

	//強化SPが上限に達してるか
	public bool IsMax()
	{
		return CommonData.SkillCrest >= CommonData.MaxSkillCrest;
	}

	//強化SPを獲得する、上限はMaxSkillCrest
	void Complete()
	{
		CommonData.SkillCrest++;
		// The count is incremented, then clamped: with a cap of 5 and a count already at 5, the
		// value goes to 6 and back to 5.
		if (CommonData.SkillCrest > CommonData.MaxSkillCrest) CommonData.SkillCrest = CommonData.MaxSkillCrest;
	}
}

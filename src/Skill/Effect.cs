/*
 * Plays one particle prefab as a timed effect. The prefab is loaded at construction, and Play only
 * records the parent and facing. Each Update then advances one phase: first it waits for the
 * prefab and creates the object, then on a later frame it parents, shows and starts every particle
 * system, and after that it polls until none is playing and calls Stop. Update must be called
 * every frame after Play.
 */
using UnityEngine;
using Garrimex;


namespace Skill{
// スキル演出
public class Effect
{
    private Garrimex.Prefab prefab_;
    private GameObject go_;
    private GameObject parent_;
    private ParticleSystem[] particle_list_;
    private bool start_;
    private float front_;

    /// <summary>
    /// Applied to every particle renderer when the object is created, so it must be set before the
    /// first Update after Play.
    /// </summary>
    public int SortingOrder = 1000; // ソート順（レイヤー）

    public bool Playing { get; private set; }


    private Effect(Id.Prefab id)
    {
        prefab_ = Loader.Prefab.Load(id);
        Playing = false;
    }


    // 作成
    public static Effect Create(Id.Prefab prefab)
    {
        return new Effect(prefab);
    }

    // 削除
    public void Delete()
    {
        Stop();

        if (go_ != null)
        {
            UnityEx.Delete(go_);
            go_ = null;
        }
        particle_list_ = null;
        prefab_ = null;
    }

    // 開始  parent には親のオブジェクト
    public void Play(GameObject parent, float front = 1)
    {
        // No object is created here; Update does that once the prefab is Ready.
        front_ = front;
        parent_ = parent;
        start_ = false;
        Playing = true;
    }

    // 停止
    public void Stop()
    {
        // Stop does nothing when not playing; it destroys the created object, so a new Play
        // creates a fresh one.
        if (Playing == false)
        {
            return;
        }
        Playing = false;
        parent_ = null;
        if (go_ != null)
        {
            UnityEx.Delete(go_);
            go_ = null;
        }
        particle_list_ = null;
    }


    // 更新
    public void Update()
    {
        if (Playing == false)
        {
            return;
        }

        // プレハブの読み込み
        if (go_ == null)
        {
            if(prefab_.Ready==false)
            {
                return;
            }
            if (go_ == null)
            {
                go_ = prefab_.GetObject(true);
                particle_list_ = go_.GetComponentsInChildren<ParticleSystem>();

                foreach (var particle in particle_list_)
                {
                    Renderer render = particle.GetComponent<Renderer>();
                    render.sortingOrder = SortingOrder;
                }
            }
            // Parenting and start are left to the next Update.
            return;
        }
        // エフェクト更新
        if (start_ == false)
        {
            start_ = true;
            go_.SetParent(parent_);
            parent_ = null;
            go_.SetActive(true);
            go_.transform.localPosition = Vector3.zero;
            // An x scale of front_ mirrors the effect; Player passes −1 for a left-facing
            // character.
            go_.transform.localScale = new Vector3(front_, 1, 1);
            
            foreach (var particle in particle_list_)
            {
                particle.Play();
            }
            return;
        }

        // エフェクトが終了しているかどうか
        foreach (var particle in particle_list_)
        {
            if (particle.isPlaying)
            {
                return;
            }
        }
        Stop();
    }
}
}   // namespace Skill

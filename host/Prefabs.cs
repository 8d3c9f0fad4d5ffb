using UnityEngine;

// the pooled and cloned assets: droplet, blast, avatar and touch border
public static partial class Scenes
{
    const int WallLayer = 26;
    const int TrailsWallColliderLayer = 12;

    // the project's layer collision matrix as the code implies it: layer 23 touches nothing, and the
    // collider that keeps a trails droplet inside the field touches only the walls
    static void Layers()
    {
        for (int i = 0; i < 32; i++)
        {
            Physics.IgnoreLayerCollision(23, i);
            Physics.IgnoreLayerCollision(TrailsWallColliderLayer, i, i != WallLayer);
        }
    }

    // a droplet: its colliders, the graphics parent the two colour spheres go under, and the sphere asset
    static GameObject Droplet()
    {
        GameObject p = Engine.CreatePrefab("InkDroppletPrefab");
        p.tag = "Bullet";
        InkDroppletScript d = Add<InkDroppletScript>(p);
        Add<Rigidbody>(p);
        d.allColliders = Go("allColliders", p);
        d.generalCollider = DropletCollider("generalCollider", d, 12);
        d.team1Collider = DropletCollider("team1Collider", d, 14);
        d.team2Collider = DropletCollider("team2Collider", d, 14);
        d.WallColliderForTrailsMode = Go("WallColliderForTrailsMode", p, false);
        d.WallColliderForTrailsMode.layer = TrailsWallColliderLayer;
        d.team1Collider.gameObject.layer = 20;
        d.team2Collider.gameObject.layer = 22;
        Add<SphereCollider>(d.WallColliderForTrailsMode).radius = 12;
        d.graphicsParent = Go("graphicsParent", p).transform;
        d.inkDroppletSphere = Engine.CreatePrefab("inkDroppletSphere");
        InkDroppletSphereScript sphere = Add<InkDroppletSphereScript>(d.inkDroppletSphere);
        sphere.rageSpline = Add<RageSpline>(d.inkDroppletSphere);
        return p;
    }

    static SphereCollider DropletCollider(string name, InkDroppletScript d, float radius)
    {
        SphereCollider c = Make<SphereCollider>(name, d.allColliders);
        c.gameObject.tag = "Bullet";
        c.radius = radius;
        Add<InkDroppletCollider>(c.gameObject).inkDroppletScript = d;
        return c;
    }

    // a blast: a trigger that grows to its full scale, with the ring that shows it
    static GameObject Blast()
    {
        GameObject p = Engine.CreatePrefab("BlastPrefab");
        p.tag = "Blast";
        p.transform.localScale = new Vector3(150, 150, 1);
        BlastScript b = Add<BlastScript>(p);
        Add<SphereCollider>(p).isTrigger = true;
        b.circle = Make<BlastCircleScript>("circle", p);
        b.circle.spline = Add<RageSpline>(b.circle.gameObject);
        return p;
    }

    // an avatar: the body that moves (graphics and death trigger ride on it) and its optical trail
    static GameObject Avatar()
    {
        GameObject p = Engine.CreatePrefab("playerAvatarPrefab");
        PlayerAvatarScript a = Add<PlayerAvatarScript>(p);
        a.playerBody = Make<PlayerBody>("playerBody", p);
        a.playerBody.tag = "Player";
        Add<Rigidbody>(a.playerBody.gameObject);
        Add<SphereCollider>(a.playerBody.gameObject).radius = 15;
        GraphicsPlayerBody g = a.graphics = Make<GraphicsPlayerBody>("graphics", a.playerBody.gameObject);
        g.avatar = a;
        g.bodyCenter = Spline("bodyCenter", g.gameObject);
        g.bodyArrow = Spline("bodyArrow", g.gameObject);
        g.bodyArrowGrey = Spline("bodyArrowGrey", g.gameObject);
        g.fadeToDeathGraphics = Spline("fadeToDeathGraphics", g.gameObject);
        g.gameObject.transform.localScale = new Vector3(30, 30, 1);
        DeathFadeTrigger death = Make<DeathFadeTrigger>("DeathFadeTrigger", a.playerBody.gameObject);
        death.tag = "FadeToDeathTrigger";
        SphereCollider deathCollider = Add<SphereCollider>(death.gameObject);
        deathCollider.isTrigger = true;
        deathCollider.radius = 20;
        OpticalFollowingTrailController trail = a.opticalFollowingTrailController = Make<OpticalFollowingTrailController>("opticalFollowingTrailController", p);
        trail.playerBody = a.playerBody;
        trail.playerArrow = g.bodyArrow.gameObject;
        trail.originalTrailComponent = Trail("originalTrailComponent", trail.gameObject, a.playerBody.gameObject);
        return p;
    }

    static GameObject TouchBorder()
    {
        GameObject p = Engine.CreatePrefab("touchInputBorderPrefab");
        Add<TouchInputBorder>(p);
        return p;
    }
}

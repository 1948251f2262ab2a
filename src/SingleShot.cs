/*
 * Gun variant that fires a single shot per call through FireOneShot. Remote copies replay the
 * effects through proxyGunFire, gated by fireRate.
 */
using UnityEngine;


public class SingleShot : Gun {
    

    public override bool Fire(bool skipRay)
    {
       return Single_Shot(skipRay);
    }

    public override bool ProxyFire()
    {
        if (nextFireTime < Time.time)
        {
           
            // The proxy path pushes nextFireTime forward by fireRate, which limits how fast
            // replays can run.
            nextFireTime = Time.time + (float)gunData.fireRate;
            proxyGunFire();
            return true;
        }
        return false;

    }

    bool Single_Shot(bool skipRay = false)
    {
        if (nextFireTime < Time.time && !_isReloading && roundsLeft > 0)
        {

            PlayFireSound();
            
            FireOneShot(skipRay);
            showMuzzleFlash();
            return true;
        }

        // When the magazine is empty and reserve ammo remains, a failed shot requests a reload
        // instead.
        if (roundsLeft <= 0 && ammoReserve > 0 && !_isReloading)
        {
            inventory.ReloadWeapon();
        }
        return false;
    }
}

/*
 * Gun variant that fires gunData.pelletCount shots per trigger pull, gated by fireRate. Remote
 * copies only replay the fire effects through proxyGunFire.
 */
using UnityEngine;


public class PumpShot : Gun {
    

    public override bool Fire(bool skipRay)
    {
        return Pump_Shot(skipRay);
    }

    public override bool ProxyFire()
    {
        if (nextFireTime < Time.time)
        {
            // A proxy shot only advances the timer and plays effects; it does not check ammo.
            nextFireTime = Time.time + (float)gunData.fireRate;
            proxyGunFire();
            return true;
        }
        return false;
    }

    bool Pump_Shot(bool skipRay = false)
    {
        if (nextFireTime < Time.time && !_isReloading && roundsLeft > 0)
        {

            PlayFireSound();

            FireMultipleShots((int)gunData.pelletCount, skipRay);
            showMuzzleFlash();

            nextFireTime = Time.time + (float)gunData.fireRate;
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
